// Stand-in for the Unity engine: Input (touches and keys fed by the host a frame at a time) and its types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase, float deltaTime = 1f / 60f, int tapCount = 1)
        {
            this.fingerId = fingerId; this.position = position; this.phase = phase;
            this.deltaPosition = deltaPosition; this.deltaTime = deltaTime; this.tapCount = tapCount;
        }
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319
    }

    public static class Input
    {
        internal static Touch[] pending = new Touch[0], current = new Touch[0];
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            // The host's touches stay current, phase included, frame after frame until it sets new
            // ones, so a Began touch is seen as Began every frame; Unity reports Began only on the
            // first frame.
            current = pending;
            // A pressed key is down for exactly one frame and up on the next, never held longer.
            up.Clear(); up.UnionWith(down);
            down.Clear(); down.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }
        internal static void Reset() { pending = current = new Touch[0]; pendingKeys.Clear(); down.Clear(); up.Clear(); }

        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];

        static KeyCode Parse(string name)
        {
            var n = name.ToLowerInvariant();
            if (n == "enter") return KeyCode.Return;
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }
}
