// Stands in for the Unity engine: Input (no key, mouse or touch unless the Player presses one) and KeyCode.
namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mousePos;
        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Down, up and held all read the same set here, so a pressed key reports all three in the
        /// same frame. Unity splits them across the press frame, the held frames and the release
        /// frame. The three mouse calls below share mouseUpButton in the same way.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Engine.mouseUpButton == button; }
        public static bool GetMouseButtonUp(int button) { return Engine.mouseUpButton == button; }
        public static bool GetMouseButton(int button) { return Engine.mouseUpButton == button; }
        public static bool anyKeyDown { get { return Engine.keysDown.Count > 0; } }
        public static bool anyKey { get { return Engine.keysDown.Count > 0; } }
        public static float GetAxis(string axisName) { return 0f; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); }
        public static bool multiTouchEnabled { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }
}
