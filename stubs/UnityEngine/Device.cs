// Stand-in for the engine: the screen, the clock and the input device. The program that hosts
// the scripts sets them before each frame.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static bool simulateMouseWithTouches = true;

        /// <summary>This frame's touches.</summary>
        public static Touch[] touches = new Touch[0];

        /// <summary>Left button held this frame, or released this frame.</summary>
        public static bool leftHeld;
        public static bool leftUp;
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return button == 0 && leftHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && leftUp; }
    }
}
