// Stand-in for the Unity engine (UnityEngine): Input. A host or a test presses keys, buttons and touches;
// "down" and "up" states last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static int pressFrame = -1;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        // Presses a key (or a mouse button as KeyCode.Mouse0..2) for the next frame; release lifts it.
        public static void Press(KeyCode key) { Sync(); held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { Sync(); held.Remove(key); up.Add(key); }
        static void Sync()
        {
            if (pressFrame == Time.frameCount) return;
            pressFrame = Time.frameCount;
            down.Clear(); up.Clear();
        }
        static bool Current(HashSet<KeyCode> set, KeyCode key) { return (pressFrame == Time.frameCount || pressFrame == Time.frameCount - 1) && set.Contains(key); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; pressFrame = -1; }

        public static bool GetKeyDown(KeyCode key) { return Current(down, key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return Current(down, KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return Current(up, KeyCode.Mouse0 + button); }
    }
}
