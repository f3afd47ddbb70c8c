// Stand-in for the Unity engine: Input (mouse buttons and keys), set by StandInHost between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Mouse0 = 323,
    }

    public static class Input
    {
        // Buttons are kept as key codes: mouse button n is KeyCode.Mouse0 + n, as in the engine's numbering.
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        static KeyCode Mouse(int button) { return KeyCode.Mouse0 + button; }

        public static bool GetMouseButton(int button) { return s_Held.Contains(Mouse(button)); }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(Mouse(button)); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(Mouse(button)); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        internal static void Set(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_Held.Add(key)) s_PendingDown.Add(key);
            }
            else if (s_Held.Remove(key)) s_PendingUp.Add(key);
        }

        internal static void SetMouse(int button, bool down) { Set(Mouse(button), down); }

        // Down/Up changes made by the host between frames show during the next frame only.
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Down.UnionWith(s_PendingDown);
            s_Up.UnionWith(s_PendingUp);
            s_PendingDown.Clear();
            s_PendingUp.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetAll()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }
    }
}
