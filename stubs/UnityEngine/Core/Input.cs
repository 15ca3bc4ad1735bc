// Stand-in for the Unity engine (UnityEngine): Input, fed by the host between frames. A change made
// before EngineLoop.Step is seen during that frame; as on a phone, mouse button 0 is also reported
// as one touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 _mousePosition;
        private static readonly bool[] _held = new bool[3];
        private static readonly bool[] _down = new bool[3];
        private static readonly bool[] _up = new bool[3];
        private static readonly bool[] _pendingDown = new bool[3];
        private static readonly bool[] _pendingUp = new bool[3];
        private static readonly List<KeyCode> _pendingKeys = new List<KeyCode>();
        private static readonly List<KeyCode> _keys = new List<KeyCode>();

        public static void SetMousePosition(Vector3 position)
        {
            _mousePosition = position;
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (_held[button] != pressed)
            {
                _held[button] = pressed;
                (pressed ? _pendingDown : _pendingUp)[button] = true;
            }
        }

        // A key pressed and released: GetKeyDown and GetKeyUp are true during the next frame.
        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _down[i] = _pendingDown[i];
                _up[i] = _pendingUp[i];
                _pendingDown[i] = _pendingUp[i] = false;
            }
            _keys.Clear();
            _keys.AddRange(_pendingKeys);
            _pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _down[i] = _up[i] = false;
            }
            _keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++)
            {
                _held[i] = _pendingDown[i] = _pendingUp[i] = false;
            }
            _pendingKeys.Clear();
            _mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return _held[button] || _down[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _up[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static int touchCount
        {
            get { return _held[0] || _down[0] || _up[0] ? 1 : 0; }
        }

        public static Touch[] touches
        {
            get
            {
                if (touchCount == 0)
                {
                    return new Touch[0];
                }
                // A touch never gets the Moved phase here, even while the pointer moves; Unity
                // reports Moved when a touch's position changes between frames.
                TouchPhase phase = _down[0] ? TouchPhase.Began : (_up[0] && !_held[0] ? TouchPhase.Ended : TouchPhase.Stationary);
                return new[] { new Touch { position = _mousePosition, phase = phase } };
            }
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }
}
