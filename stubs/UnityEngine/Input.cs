// Stand-in for UnityEngine.Input: nothing is pressed unless a test presses it with SetKey/SetMouseButton/SetTouches/SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105,
        J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114,
        S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        class State { public bool held; public int frame = int.MinValue; }
        static readonly Dictionary<KeyCode, State> keys = new Dictionary<KeyCode, State>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition;

        static Input() { Engine.ResetHooks += () => { keys.Clear(); axes.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }; }

        static State Key(KeyCode k)
        {
            if (!keys.TryGetValue(k, out var s)) keys[k] = s = new State();
            return s;
        }

        static bool Fresh(State s) { return Time.frameCount == s.frame || Time.frameCount == s.frame + 1; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            var s = Key(key);
            if (s.held == pressed) return;
            s.held = pressed;
            s.frame = Time.frameCount;
        }

        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

        public static bool GetKey(KeyCode key) { return Key(key).held; }
        public static bool GetKeyDown(KeyCode key) { var s = Key(key); return s.held && Fresh(s); }
        public static bool GetKeyUp(KeyCode key) { var s = Key(key); return !s.held && Fresh(s); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
