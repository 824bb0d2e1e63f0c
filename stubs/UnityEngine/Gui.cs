// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIUtility, RectOffset,
// ScaleMode). Nothing is painted: every control drawn in a frame is recorded with its kind, screen rect,
// content and depth, GUILayout places controls in order with a plain size, and a touch presses the
// front-most button under it and clicks it when the touch ends.
namespace UnityEngine
{
    public sealed class Control
    {
        public string kind, content;
        public Rect rect;
        public int depth;
        internal Rect clip;
        internal (MonoBehaviour, int) key;

        /// Whether a point hits the control's part inside its area's or scroll view's visible rect.
        public bool Contains(Vector2 point) => rect.Contains(point) && clip.Contains(point);

        public bool Visible => Group.Intersect(rect, clip) is { width: > 0, height: > 0 };

        public override string ToString() => $"{depth,5} {kind,-6} {rect} \"{content}\"";
    }

    /// A layout group: an area, a horizontal or vertical group, or a scroll view.
    sealed class Group
    {
        public Vector2 origin, cursor;
        public Rect clip;
        public bool horizontal;
        public float used, across, roomW, roomH, viewW, viewH;

        public float RoomW => horizontal ? roomW - used : roomW;
        public float RoomH => horizontal ? roomH : roomH - used;

        public Rect Place(float w, float h)
        {
            var r = new Rect(cursor.x, cursor.y, w, h);
            if (horizontal) { cursor.x += w; used += w; across = Math.Max(across, h); }
            else { cursor.y += h; used += h; across = Math.Max(across, w); }
            return r;
        }

        public Group Inner(Rect box, Vector2 origin) => new Group
        {
            origin = origin, cursor = origin, clip = Intersect(clip, box), roomW = box.width, roomH = box.height,
        };

        internal static Rect Intersect(Rect a, Rect b)
        {
            float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
            return new Rect(x, y, Math.Max(0, Math.Min(a.x + a.width, b.x + b.width) - x), Math.Max(0, Math.Min(a.y + a.height, b.y + b.height) - y));
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        public static int depth;
        public static GUISkin skin;

        internal static (MonoBehaviour, int)? pressed;
        static List<Control> drawn = new();
        static MonoBehaviour owner;
        static int count;
        internal static readonly Stack<Group> groups = new();
        static double a, b, c, d, e, f;

        internal static Group Top => groups.Peek();

        /// Before a script's OnGUI: its depth, layout and matrix start afresh.
        internal static void Begin(MonoBehaviour script)
        {
            owner = script; count = 0; depth = 0; skin = null;
            (a, b, c, d, e, f) = (1, 0, 0, 1, 0, 0);
            groups.Clear();
            groups.Push(new Group { clip = new Rect(0, 0, Screen.width, Screen.height), roomW = Screen.width, roomH = Screen.height });
        }

        /// After every OnGUI of the frame: the record becomes the screen, and a touch that begins
        /// presses the front-most button under it.
        internal static void End()
        {
            Player.screen = drawn;
            drawn = new();
            if (Input.touchCount == 0) return;
            var t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                var p = new Vector2(t.position.x, Screen.height - t.position.y);
                var hit = Player.screen.Where(x => x.kind is "Button" or "Grid" && x.Contains(p))
                    .OrderBy(x => x.depth).ThenByDescending(Player.screen.IndexOf).FirstOrDefault();
                pressed = hit?.key;
                GUIUtility.hotControl = hit == null ? 0 : Player.screen.IndexOf(hit) + 1;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                pressed = null;
                GUIUtility.hotControl = 0;
            }
        }

        /// Records a control at an absolute rect; a button returns true on the frame its press ends.
        internal static bool Add(string kind, Rect r, string content)
        {
            var control = new Control { kind = kind, rect = Matrix(r), content = content, depth = depth, clip = Matrix(Top.clip), key = (owner, count++) };
            drawn.Add(control);
            if (pressed != control.key || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended) return false;
            pressed = null;
            GUIUtility.hotControl = 0;
            return true;
        }

        /// The rect through GUI.matrix: the bounds of its turned corners.
        static Rect Matrix(Rect r)
        {
            if ((a, b, c, d, e, f) == (1, 0, 0, 1, 0, 0)) return r;
            var xs = new[] { (r.x, r.y), (r.x + r.width, r.y), (r.x, r.y + r.height), (r.x + r.width, r.y + r.height) }
                .Select(p => (x: a * p.Item1 + c * p.Item2 + e, y: b * p.Item1 + d * p.Item2 + f)).ToArray();
            return new Rect((float)xs.Min(p => p.x), (float)xs.Min(p => p.y), (float)(xs.Max(p => p.x) - xs.Min(p => p.x)), (float)(xs.Max(p => p.y) - xs.Min(p => p.y)));
        }

        internal static Rect Abs(Rect r) => new Rect(r.x + Top.origin.x, r.y + Top.origin.y, r.width, r.height);

        internal static string Content(string text, Texture image, GUIStyle style) =>
            text is { Length: > 0 } ? text : image ? image.name : style?.name ?? "";

        internal static void Rotate(float angle, Vector2 pivot)
        {
            double r = angle * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            double px = pivot.x + Top.origin.x, py = pivot.y + Top.origin.y;
            (a, b, c, d, e, f) = (cos * a - sin * b, sin * a + cos * b, cos * c - sin * d, sin * c + cos * d,
                cos * (e - px) - sin * (f - py) + px, sin * (e - px) + cos * (f - py) + py);
        }

        public static bool Button(Rect position, string text, GUIStyle style) => Add("Button", Abs(position), Content(text, null, style));
        public static bool Button(Rect position, Texture image, GUIStyle style) => Add("Button", Abs(position), Content(null, image, style));
        public static void Label(Rect position, string text, GUIStyle style) => Add("Label", Abs(position), text);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true) =>
            Add("Image", Abs(position), Content(null, image, null));
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.Rotate(angle, pivotPoint);
    }

    public sealed class GUILayoutOption
    {
        internal bool width;
        internal float value;
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption { width = true, value = width };
        public static GUILayoutOption Height(float height) => new GUILayoutOption { value = height };

        static float? Option(GUILayoutOption[] options, bool width) => options.LastOrDefault(o => o.width == width)?.value;

        public static void BeginArea(Rect screenRect, GUIStyle style = null)
        {
            var box = GUI.Abs(screenRect);
            GUI.groups.Push(GUI.Top.Inner(box, new Vector2(box.x, box.y)));
        }

        public static void EndArea() => GUI.groups.Pop();

        public static void BeginHorizontal() => Group(true);
        public static void BeginVertical() => Group(false);
        public static void EndHorizontal() => EndGroup();
        public static void EndVertical() => EndGroup();

        static void Group(bool horizontal)
        {
            var p = GUI.Top;
            GUI.groups.Push(new Group { origin = p.origin, cursor = p.cursor, clip = p.clip, horizontal = horizontal, roomW = p.RoomW, roomH = p.RoomH });
        }

        static void EndGroup()
        {
            var g = GUI.groups.Pop();
            if (g.horizontal) GUI.Top.Place(g.used, g.across);
            else GUI.Top.Place(g.across, g.used);
        }

        /// The view takes the room left, or the size its options give; its content is moved by the
        /// scroll position and clipped to the view.
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            var p = GUI.Top;
            var view = new Rect(p.cursor.x, p.cursor.y, Option(options, true) ?? p.RoomW, Option(options, false) ?? p.RoomH);
            var g = p.Inner(view, new Vector2(view.x - scrollPosition.x, view.y - scrollPosition.y));
            g.viewW = view.width;
            g.viewH = view.height;
            GUI.groups.Push(g);
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            var g = GUI.groups.Pop();
            GUI.Top.Place(g.viewW, g.viewH);
        }

        /// Takes no room: the plain layout does not stretch.
        public static void FlexibleSpace() { }

        static bool Item(string kind, string text, Texture image, GUIStyle style, GUILayoutOption[] options)
        {
            var lines = (text ?? "").Split('\n');
            float font = style?.fontSize > 0 ? style.fontSize : 13;
            float w = text != null ? lines.Max(l => l.Length) * font * 0.6f : image ? image.width : 64;
            float h = text != null ? lines.Length * font * 1.4f : image ? image.height : 64;
            if (style?.fixedWidth > 0) w = style.fixedWidth;
            if (style?.fixedHeight > 0) h = style.fixedHeight;
            var r = GUI.Top.Place(Option(options, true) ?? w, Option(options, false) ?? h);
            return GUI.Add(kind, r, GUI.Content(text, image, style));
        }

        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => Item("Button", null, image, style, options);
        public static bool Button(Texture image, params GUILayoutOption[] options) => Item("Button", null, image, null, options);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => Item("Label", text, null, style, options);
        public static void Label(Texture image, params GUILayoutOption[] options) => Item("Label", null, image, null, options);
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) => Item("Box", null, image, style, options);

        /// Lays the images out xCount to a row; a tapped cell becomes the selection.
        public static int SelectionGrid(int selected, Texture[] images, int xCount, GUIStyle style)
        {
            BeginVertical();
            for (var i = 0; i < images.Length; i++)
            {
                if (i % xCount == 0) { if (i > 0) EndHorizontal(); BeginHorizontal(); }
                if (Item("Grid", null, images[i], style, new GUILayoutOption[0])) selected = i;
            }
            if (images.Length > 0) EndHorizontal();
            EndVertical();
            return selected;
        }
    }

    [Serializable]
    public class GUIStyle
    {
        /// Shown as the content of a control drawn with this style and no text or image.
        public string name;
        public int fontSize;
        public RectOffset padding = new RectOffset();
        public Vector2 contentOffset;
        public float fixedWidth, fixedHeight;
    }

    [Serializable]
    public class GUISkin { }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}

namespace UnityEngine.UI
{
    /// Unity's UI package: the scripts import the namespace and use nothing from it.
    internal static class Package { }
}
