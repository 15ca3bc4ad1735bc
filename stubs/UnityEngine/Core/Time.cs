// Stand-in for the Unity engine (UnityEngine): Time, advanced by EngineLoop.Step with the frame time
// the host gives (simulated, so runs are repeatable).
namespace UnityEngine
{
    public static class Time
    {
        private static float _time;
        private static float _deltaTime;
        private static int _frameCount;
        internal static float _fixedTime;
        internal static bool _inFixedStep;

        public static float fixedDeltaTime = 0.02f;

        public static float time
        {
            get { return _inFixedStep ? _fixedTime : _time; }
        }

        public static float deltaTime
        {
            get { return _inFixedStep ? fixedDeltaTime : _deltaTime; }
        }

        public static int frameCount
        {
            get { return _frameCount; }
        }

        internal static void BeginFrame(float frameTime)
        {
            _frameCount++;
            _deltaTime = frameTime;
            _time += _deltaTime;
        }

        internal static void Reset()
        {
            _time = _deltaTime = _fixedTime = 0f;
            _frameCount = 0;
            _inFixedStep = false;
            fixedDeltaTime = 0.02f;
        }
    }
}
