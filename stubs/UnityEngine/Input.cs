// Stand-in for the Unity engine (UnityEngine): Input, the keyboard, whose keys the host presses and
// releases (Input.SetKey). Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        A = 97,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
        O,
        P,
        Q,
        R,
        S,
        T,
        U,
        V,
        W,
        X,
        Y,
        Z,
        UpArrow = 273,
        DownArrow,
        RightArrow,
        LeftArrow,
        LeftShift = 304,
        RightShift,
        LeftControl,
        RightControl,
        LeftAlt,
        RightAlt
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Host: presses (down) or releases a key. GetKeyDown is true during the next
        /// frame; GetKey while it is held.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (held.Add(key))
                    pressed.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>"Horizontal": right arrow or D +1, left arrow or A -1; "Vertical": up arrow or W +1,
        /// down arrow or S -1; other axes 0.</summary>
        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal")
                return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical")
                return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        private static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
        {
            float v = 0f;
            if (held.Contains(plus) || held.Contains(plus2))
                v += 1f;
            if (held.Contains(minus) || held.Contains(minus2))
                v -= 1f;
            return v;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }

        internal static void ResetState()
        {
            held.Clear();
            pressed.Clear();
        }
    }
}
