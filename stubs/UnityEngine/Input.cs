// Stand-in for Unity's Input: a state that the host or a test sets (touches, mouse, keys).
// Key and button "down"/"up" states last for the frame in which they were set. As on a phone,
// touches also act as the left mouse button: a touch that begins presses it, one that ends
// releases it, and the mouse position follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, A = 97, D = 100, F = 102, S = 115, W = 119, F9 = 290, F10 = 291 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> mouseDownFrame = new Dictionary<int, int>(), mouseUpFrame = new Dictionary<int, int>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>();

        /// <summary>The touches of this frame, set by the host or a test.</summary>
        public static List<Touch> Touches { get; } = new List<Touch>();
        static Vector3 mouse;
        public static Vector3 mousePosition { get { return Touches.Count > 0 ? (Vector3)Touches[0].position : mouse; } set { mouse = value; } }
        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int index) => Touches[index];

        /// <summary>Presses or releases a key; "down" counts for the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) downFrame[key] = Time.frameCount + 1;
            if (!down) held.Remove(key);
        }
        /// <summary>Presses or releases a mouse button; "down" and "up" count for the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down && mouseHeld.Add(button)) mouseDownFrame[button] = Time.frameCount + 1;
            if (!down && mouseHeld.Remove(button)) mouseUpFrame[button] = Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetMouseButton(int button) => mouseHeld.Contains(button) || Touched(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary);
        public static bool GetMouseButtonDown(int button) => mouseDownFrame.TryGetValue(button, out int f) && f == Time.frameCount || Touched(button, TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => mouseUpFrame.TryGetValue(button, out int f) && f == Time.frameCount || Touched(button, TouchPhase.Ended, TouchPhase.Canceled);
        static bool Touched(int button, params TouchPhase[] phases) => button == 0 && Touches.Exists(t => System.Array.IndexOf(phases, t.phase) >= 0);
    }
}
