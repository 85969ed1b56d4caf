// Stand-in for Unity's Input: the host sets the mouse, keys and buttons; Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>();
        static readonly HashSet<object> nextDown = new HashSet<object>(), nextUp = new HashSet<object>();
        static readonly HashSet<object> down = new HashSet<object>(), up = new HashSet<object>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// A button name that was never set gives false here, where Unity raises an error for a
        /// name missing from its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }

        // Host API.
        public static void SetMouseButton(int button, bool isDown) { Set(button, isDown); }
        public static void SetKey(KeyCode key, bool isDown) { Set(key, isDown); }
        public static void SetButton(string name, bool isDown) { Set(name, isDown); }

        static void Set(object key, bool isDown)
        {
            if (held.Contains(key) == isDown) return;
            if (isDown) { held.Add(key); nextDown.Add(key); }
            else { held.Remove(key); nextUp.Add(key); }
        }

        internal static void BeginFrame()
        {
            down.UnionWith(nextDown); up.UnionWith(nextUp);
            nextDown.Clear(); nextUp.Clear();
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Reset()
        {
            held.Clear(); nextDown.Clear(); nextUp.Clear(); down.Clear(); up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
