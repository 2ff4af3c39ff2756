// Stand-in for UnityEngine.Input: nothing is pressed unless a test presses it with SetKey.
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

    public static class Input
    {
        class State { public bool held; public int frame = int.MinValue; }
        static readonly Dictionary<KeyCode, State> keys = new Dictionary<KeyCode, State>();

        static Input() { Engine.ResetHooks += keys.Clear; }

        static State Key(KeyCode k)
        {
            if (!keys.TryGetValue(k, out var s)) keys[k] = s = new State();
            return s;
        }

        /// <summary>
        /// A press counts as new on its own frame and on the frame after it, while Unity's
        /// GetKeyDown is true only during the frame the key went down.
        /// </summary>
        static bool Fresh(State s) { return Time.frameCount == s.frame || Time.frameCount == s.frame + 1; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            var s = Key(key);
            if (s.held == pressed) return;
            s.held = pressed;
            s.frame = Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key) { var s = Key(key); return s.held && Fresh(s); }
    }
}
