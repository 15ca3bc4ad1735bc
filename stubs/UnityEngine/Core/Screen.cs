// Stand-in for the Unity engine (UnityEngine): Screen, a phone screen of 1080x1920 pixels unless the
// host calls SetResolution.
namespace UnityEngine
{
    public static class Screen
    {
        private static int _width = 1080;
        private static int _height = 1920;

        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static int width
        {
            get { return _width; }
        }

        public static int height
        {
            get { return _height; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
