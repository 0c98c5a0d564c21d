// Stand-in for the Unity engine (not the engine): Input, whose keys, buttons, axes and mouse the
// host sets between frames. Down and up are seen in the first frame after a change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly bool[] mouse = new bool[3];
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static HashSet<string> buttonsNow = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        static bool[] mouseNow = new bool[3], mouseBefore = new bool[3];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
            axes.Clear();
            Array.Clear(mouse, 0, 3);
            keysNow.Clear();
            keysBefore.Clear();
            buttonsNow.Clear();
            buttonsBefore.Clear();
            mouseNow = new bool[3];
            mouseBefore = new bool[3];
            mousePosition = Vector3.zero;
        }

        internal static void NextFrame()
        {
            keysBefore = keysNow;
            keysNow = new HashSet<KeyCode>(keys);
            buttonsBefore = buttonsNow;
            buttonsNow = new HashSet<string>(buttons);
            mouseBefore = mouseNow;
            mouseNow = (bool[])mouse.Clone();
        }

        internal static void Set(string name, bool held)
        {
            KeyCode key = ToKey(name);
            if (key != KeyCode.None)
            {
                if (held) keys.Add(key); else keys.Remove(key);
            }
            else if (held) buttons.Add(name);
            else buttons.Remove(name);
        }

        internal static void SetMouse(int button, bool held) { mouse[button] = held; }

        // Key names as the engine spells them ("1", "a", "space", "left shift") or KeyCode names.
        static KeyCode ToKey(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            KeyCode key;
            return Enum.TryParse(name.Replace(" ", ""), true, out key) && Enum.IsDefined(typeof(KeyCode), key) ? key : KeyCode.None;
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return buttonsNow.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsNow.Contains(buttonName) && !buttonsBefore.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !buttonsNow.Contains(buttonName) && buttonsBefore.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keysNow.Contains(key) && keysBefore.Contains(key); }
        // As in the engine, a name that is no key throws.
        public static bool GetKeyDown(string name)
        {
            KeyCode key = ToKey(name);
            if (key == KeyCode.None) throw new ArgumentException("Input Key named: " + name + " is unknown");
            return GetKeyDown(key);
        }
        public static bool GetMouseButton(int button) { return mouseNow[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseNow[button] && !mouseBefore[button]; }
    }
}
