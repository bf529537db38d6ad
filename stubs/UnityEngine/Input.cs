// Stand-in for the Unity engine: Input, read by the game's scripts and set by the host (EngineHost)
// frame by frame. Written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the input state that the host fills each frame: presses go into the held and down
    /// sets, releases into up, EndFrame clears down, up and the mouse axes, and Reset clears
    /// everything.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal class Buttons
        {
            public HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        }

        internal static readonly Buttons sMouse = new Buttons(), sKeys = new Buttons();
        internal static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetMouseButton(int button) { return sMouse.held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return sMouse.down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return sMouse.up.Contains(button); }

        public static bool GetKeyDown(KeyCode key) { return sKeys.down.Contains((int)key); }

        public static float GetAxis(string axisName) { return sAxes.TryGetValue(axisName, out float v) ? v : 0; }

        internal static void Press(Buttons b, int id) { b.held.Add(id); b.down.Add(id); }

        internal static void Release(Buttons b, int id) { b.held.Remove(id); b.up.Add(id); }

        // Down and up last one frame; mouse movement axes are per frame.
        internal static void EndFrame()
        {
            sMouse.down.Clear(); sMouse.up.Clear();
            sKeys.down.Clear(); sKeys.up.Clear();
            sAxes.Remove("Mouse X");
            sAxes.Remove("Mouse Y");
        }

        internal static void Reset()
        {
            EndFrame();
            sMouse.held.Clear();
            sKeys.held.Clear();
            sAxes.Clear();
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }
}
