// Stand-in for the Unity engine: Input (keys the host presses, the right-button mouse drags it makes; no touch).
namespace UnityEngine
{
    public static class Input
    {
        // A key the host pressed is down, held and released within the next frame.
        public static bool GetKey(KeyCode key) { return Engine.s_Pressed.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.s_Pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.s_Pressed.Contains(key); }

        // A drag holds the right button; the mouse axes are the drag's movement in that frame.
        public static bool GetMouseButton(int button) { return button == 1 && Engine.s_Dragging; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return Engine.s_Drag.x;
            if (axisName == "Mouse Y") return Engine.s_Drag.y;
            return 0f;
        }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
