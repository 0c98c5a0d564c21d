// Stand-in for the Unity engine (not the engine): the immediate-mode GUI. OnGUI runs once a frame;
// what it draws is kept so the host can print it, a Button is true in the frame of a click inside
// it, and GUILayout places its elements one after another in areas, groups and scroll views.
// Written from what the game calls and the engine's public documentation.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // One thing OnGUI drew: its kind, text or texture name, screen rect and colour.
        public class Drawn
        {
            public string kind, text;
            public Rect rect;
            public Color color;

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at ({2:0.#}, {3:0.#}, {4:0.#}, {5:0.#})", kind, text, rect.x, rect.y, rect.width, rect.height);
            }
        }

        public static Color color = Color.white;
        internal static List<Drawn> drawn = new List<Drawn>();
        internal static Vector2 offset;
        static bool clickUsed;

        internal static void Reset()
        {
            drawn = new List<Drawn>();
            GUILayout.Reset();
        }

        internal static void BeginFrame()
        {
            drawn = new List<Drawn>();
            clickUsed = false;
            GUILayout.BeginFrame();
        }

        internal static void BeginCall()
        {
            color = Color.white;
            offset = Vector2.zero;
            GUILayout.BeginCall();
        }

        static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

        static Rect Record(string kind, string text, Rect position)
        {
            var screen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
            drawn.Add(new Drawn { kind = kind, text = text, rect = screen, color = color });
            return screen;
        }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        // The first button under a click takes it.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            // Here a left-button press inside the rect counts as the click and the style is
            // ignored, whereas Unity's button returns true when the mouse is released over it
            // after being pressed on it.
            Rect screen = Record("Button", text, position);
            if (clickUsed || !Input.GetMouseButtonDown(0) || !screen.Contains(Mouse)) return false;
            clickUsed = true;
            return true;
        }

        public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, text, null); }

        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            return Input.GetMouseButton(0) && Record("RepeatButton", text, position).Contains(Mouse);
        }

        public static void Label(Rect position, string text) { Record("Label", text, position); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }
        public static void Box(Rect position, string text) { Record("Box", text, position); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, position); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", image == null ? "null" : image.name, position); }
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool width;
        internal readonly float value;
        internal GUILayoutOption(bool width, float value) { this.width = width; this.value = value; }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return GUILayout.lastRect; }
    }

    // Elements follow each other down a vertical group or across a horizontal one. A flexible
    // space takes an even share of what the group's fixed elements left free in the last frame.
    public static class GUILayout
    {
        class Group
        {
            public bool vertical;
            public Vector2 origin, cursor, offset;
            public float width, height, cross, fixedSize;
            public int id, flex;
        }

        static readonly Stack<Group> groups = new Stack<Group>();
        static readonly Dictionary<int, Vector2> lastFrame = new Dictionary<int, Vector2>();
        static int nextId;
        internal static Rect lastRect;

        internal static void Reset()
        {
            lastFrame.Clear();
            BeginFrame();
        }

        internal static void BeginFrame() { nextId = 0; }

        internal static void BeginCall()
        {
            groups.Clear();
            groups.Push(new Group { vertical = true, width = Screen.width, height = Screen.height, id = -1 });
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

        static float? Option(GUILayoutOption[] options, bool width)
        {
            float? v = null;
            foreach (GUILayoutOption o in options) if (o.width == width) v = o.value;
            return v;
        }

        static Rect Next(float width, float height)
        {
            Group g = groups.Peek();
            var r = new Rect(g.origin.x + g.cursor.x, g.origin.y + g.cursor.y, width, height);
            if (g.vertical)
            {
                g.cursor.y += height;
                g.fixedSize += height;
                g.cross = Mathf.Max(g.cross, width);
            }
            else
            {
                g.cursor.x += width;
                g.fixedSize += width;
                g.cross = Mathf.Max(g.cross, height);
            }
            return lastRect = r;
        }

        static Rect Element(string text, GUIStyle style, GUILayoutOption[] options)
        {
            Group g = groups.Peek();
            // The size is guessed rather than measured with the style's font as in Unity: a
            // five-character label in a horizontal group with no options or font size is 5 * 8 + 8
            // = 48 wide and 20 high.
            float lineHeight = style != null && style.fontSize > 0 ? style.fontSize + 6 : 20;
            return Next(Option(options, true) ?? (g.vertical ? g.width : text.Length * 8 + 8), Option(options, false) ?? lineHeight);
        }

        static void Begin(bool vertical, Vector2 origin, float width, float height, Vector2 offset)
        {
            groups.Push(new Group { vertical = vertical, origin = origin, width = width, height = height, id = nextId++, offset = offset });
            GUI.offset += offset;
        }

        static void End()
        {
            Group g = groups.Pop();
            GUI.offset -= g.offset;
            lastFrame[g.id] = new Vector2(g.fixedSize, g.flex);
            if (g.offset == Vector2.zero) Next(g.vertical ? g.cross : g.cursor.x, g.vertical ? g.cursor.y : g.cross);
        }

        static void BeginGroup(bool vertical, GUILayoutOption[] options)
        {
            Group p = groups.Peek();
            Begin(vertical, p.origin + p.cursor, Option(options, true) ?? (p.vertical ? p.width : p.width - p.cursor.x),
                  Option(options, false) ?? (p.vertical ? p.height - p.cursor.y : p.height), Vector2.zero);
        }

        public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(true, options); }
        public static void EndVertical() { End(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(false, options); }
        public static void EndHorizontal() { End(); }

        // Rects inside an area are relative to its top left.
        public static void BeginArea(Rect screenRect)
        {
            Begin(true, Vector2.zero, screenRect.width, screenRect.height, new Vector2(screenRect.x, screenRect.y));
        }

        public static void EndArea() { End(); }

        // Fills the rest of the enclosing group; rects inside are relative to the scrolled content.
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            Group p = groups.Peek();
            Vector2 corner = p.origin + p.cursor;
            // The options are ignored and the position comes back as passed, with nothing clipped,
            // whereas Unity sizes the view from its options and returns where the user scrolled
            // to.
            Begin(true, Vector2.zero, p.width - p.cursor.x, float.PositiveInfinity, corner - scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { End(); }

        public static void FlexibleSpace()
        {
            Group g = groups.Peek();
            g.flex++;
            // In a group's first frame its flexible spaces stay empty, where Unity measures in a
            // layout pass of the same frame; later, width 400 with 100 fixed and two spaces gives
            // each 150.
            if (!lastFrame.TryGetValue(g.id, out Vector2 last) || last.y == 0) return;
            float free = Mathf.Max(0f, ((g.vertical ? g.height : g.width) - last.x) / last.y);
            if (g.vertical) g.cursor.y += free; else g.cursor.x += free;
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Button(Element(text, style, options), text, style);
        }

        public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Element(text, style, options), text, style); }
    }
}
