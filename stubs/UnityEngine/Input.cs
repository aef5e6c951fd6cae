// Stand-in for the Unity engine: input. Keys, mouse, touches, axes and buttons are set by the host's commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Vector3 pointer;
        internal static List<Touch> touchList = new List<Touch>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> buttonsDown = new HashSet<string>();

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); axes.Clear(); buttonsDown.Clear();
            mouseHeld = new bool[3]; mouseDown = new bool[3]; mouseUp = new bool[3];
            pointer = Vector3.zero;
        }

        // What lasts one frame only (presses, releases, button downs) ends after each frame.
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); buttonsDown.Clear();
            mouseDown = new bool[3]; mouseUp = new bool[3];
        }

        internal static void Press(KeyCode k) { held.Add(k); down.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void MousePress(int b) { mouseHeld[b] = true; mouseDown[b] = true; }
        internal static void MouseRelease(int b) { if (mouseHeld[b]) mouseUp[b] = true; mouseHeld[b] = false; }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => mouseHeld[b];
        public static bool GetMouseButtonDown(int b) => mouseDown[b];
        public static bool GetMouseButtonUp(int b) => mouseUp[b];
        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// An axis or button name never set by the host gives 0 or false here, where Unity throws
        /// an ArgumentException for one that is not set up; axes also come back exactly as set,
        /// with none of the smoothing Unity applies to keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int i) => touchList[i];
    }
}
