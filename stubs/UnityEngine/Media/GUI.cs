// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUILayoutOption, Event), which
// draws nothing: buttons are never pressed, fields and sliders hand back the value given, and a window runs
// its function once so its contents are laid out.
namespace UnityEngine
{
    public enum EventType
    {
        Layout,
        KeyDown,
    }

    [System.Flags]
    public enum EventModifiers
    {
        None = 0,
        Control = 2,
        Command = 8,
    }

    public sealed class Event
    {
        private static readonly Event s_Current = new Event();

        /// <summary>
        /// Always hands back one shared instance whose fields change only when code sets them,
        /// unlike Unity, where Event.current is the event being processed during OnGUI and is null
        /// outside it.
        /// </summary>
        public static Event current
        {
            get { return s_Current; }
        }

        public EventType rawType { get; set; } = EventType.Layout;
        public EventModifiers modifiers { get; set; }
        public KeyCode keyCode { get; set; }
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle textField { get; } = new GUIStyle();
        public GUIStyle window { get; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static readonly GUISkin s_Skin = new GUISkin();

        public static GUISkin skin
        {
            get { return s_Skin; }
        }

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static bool RepeatButton(Rect position, string text)
        {
            return false;
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return text;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return selected;
        }

        /// <summary>
        /// The rect comes back exactly as given, whereas Unity's GUILayout.Window returns the
        /// window's rect after layout and after any dragging by the user.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }
    }
}
