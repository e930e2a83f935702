// Stand-in for UnityEngine.Input and KeyCode: key, button, axis and mouse state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
        JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15
    }

    // A press and release between two frames still shows as down and up in the next frame.
    public static class Input
    {
        static readonly HashSet<string> sHeld = new HashSet<string>(), sPendingDown = new HashSet<string>(), sPendingUp = new HashSet<string>();
        static HashSet<string> sDown = new HashSet<string>(), sUp = new HashSet<string>();
        static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
        static readonly object sLock = new object();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static string[] JoystickNames { get; set; } = new string[0];
        public static string[] GetJoystickNames() => (string[])JoystickNames.Clone();

        public static void SetKey(KeyCode key, bool pressed) => Set("key:" + key, pressed);
        public static void SetButton(string buttonName, bool pressed) => Set("button:" + buttonName, pressed);
        public static void SetAxis(string axisName, float value) { lock (sLock) sAxes[axisName] = value; }

        static void Set(string id, bool pressed)
        {
            lock (sLock)
            {
                if (pressed ? !sHeld.Add(id) : !sHeld.Remove(id)) return;
                (pressed ? sPendingDown : sPendingUp).Add(id);
            }
        }

        public static bool GetKey(KeyCode key) => Held("key:" + key);
        public static bool GetKeyDown(KeyCode key) => Has(sDown, "key:" + key);
        public static bool GetButtonDown(string buttonName) => Has(sDown, "button:" + buttonName);
        public static bool GetButtonUp(string buttonName) => Has(sUp, "button:" + buttonName);
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
        /// name not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { lock (sLock) return sAxes.TryGetValue(axisName, out float v) ? v : 0f; }

        static bool Held(string id) { lock (sLock) return sHeld.Contains(id); }
        static bool Has(HashSet<string> set, string id) { lock (sLock) return set.Contains(id); }

        internal static void NextFrame()
        {
            lock (sLock)
            {
                sDown = new HashSet<string>(sPendingDown);
                sUp = new HashSet<string>(sPendingUp);
                sPendingDown.Clear();
                sPendingUp.Clear();
            }
        }

        internal static void Reset()
        {
            lock (sLock)
            {
                sHeld.Clear(); sPendingDown.Clear(); sPendingUp.Clear(); sDown.Clear(); sUp.Clear(); sAxes.Clear();
                mousePosition = Vector3.zero;
                multiTouchEnabled = true;
                JoystickNames = new string[0];
            }
        }
    }
}
