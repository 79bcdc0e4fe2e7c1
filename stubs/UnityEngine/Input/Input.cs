// Stands in for UnityEngine.Input (touches, mouse, keys, axes): a per-frame state that the host feeds through
// UnityStandIn.InputFeed; the mouse follows the first touch as on a phone.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    /// <summary>
    /// Only these keys exist, and their numbers differ from Unity's KeyCode (where A is 97), so
    /// casts between ints and keys do not match.
    /// </summary>
    public enum KeyCode
    {
        None,
        A,
        E,
        S,
        T,
        Escape,
        LeftShift,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> CurrentTouches = new List<Touch>();
        internal static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> DownKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> UpKeys = new HashSet<KeyCode>();
        internal static readonly bool[] HeldButtons = new bool[3];
        internal static readonly bool[] DownButtons = new bool[3];
        internal static readonly bool[] UpButtons = new bool[3];
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static Vector3 MousePosition;

        public static int touchCount
        {
            get { return CurrentTouches.Count; }
        }

        public static Touch[] touches
        {
            get { return CurrentTouches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return CurrentTouches[index];
        }

        public static Vector3 mousePosition
        {
            get { return MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return HeldButtons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return DownButtons[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return UpButtons[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return HeldKeys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return DownKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return UpKeys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis never set gives 0, and a set value comes back exactly as fed; Unity throws
            // an ArgumentException for an axis missing from its input settings and smooths
            // key-driven axes.
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static void BeginFrame()
        {
            DownKeys.Clear();
            UpKeys.Clear();
            for (int i = 0; i < DownButtons.Length; ++i)
            {
                DownButtons[i] = false;
                UpButtons[i] = false;
            }
            CurrentTouches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < CurrentTouches.Count; ++i)
            {
                var t = CurrentTouches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                CurrentTouches[i] = t;
            }
        }

        internal static void Clear()
        {
            CurrentTouches.Clear();
            HeldKeys.Clear();
            DownKeys.Clear();
            UpKeys.Clear();
            for (int i = 0; i < HeldButtons.Length; ++i)
            {
                HeldButtons[i] = false;
                DownButtons[i] = false;
                UpButtons[i] = false;
            }
            Axes.Clear();
            MousePosition = Vector3.zero;
        }
    }
}
