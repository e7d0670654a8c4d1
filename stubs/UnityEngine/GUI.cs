// A plain stand-in for the Unity engine, not the engine: the immediate-mode GUI. Nothing is drawn: every control that
// OnGUI draws in a frame is recorded with its text and its rect on screen (after groups and GUI.matrix), and a mouse press
// on one of the last frame's controls makes it answer as Unity's would (a Button on release, a RepeatButton while held).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum EventType { Repaint }

	public enum ScaleMode { StretchToFill }

	// the stand-in calls OnGUI once a frame, as the repaint event
	public class Event
	{
		static Event repaint = new Event();
		public static Event current { get { return repaint; } }
		public EventType type { get { return EventType.Repaint; } }
	}

	public class GUIContent
	{
		internal string text, tooltip;
		internal Texture image;
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(string text, Texture image) : this(text, image, "") { }
		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text ?? "";
			this.image = image;
			this.tooltip = tooltip ?? "";
		}
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyle() { }
		internal GUIStyle(string name) { this.name = name; }

		// roughly: 10 px a character wide and 24 high, beside the image if there is one
		public Vector2 CalcSize(GUIContent content)
		{
			float w = content.text.Length * 10, h = 24;
			if (content.image) { w += content.image.width; h = Math.Max(h, content.image.height); }
			return new Vector2(w, h);
		}

		// a style by its name in the current GUI.skin
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin() { }

		// for the scene set-up: the skin holds this style under its name
		public void AddStyle(GUIStyle style) { styles[style.name] = style; }

		// a name the skin does not hold gives a default style that carries the name asked for (so the screen listing shows it)
		public GUIStyle GetStyle(string name)
		{
			GUIStyle style;
			if (name != null && styles.TryGetValue(name, out style)) return style;
			return new GUIStyle(name ?? "");
		}
	}

	public class GUIUtility
	{
		// non-zero while the mouse is pressed on a control; the game may set it back to 0 itself
		public static int hotControl { get; set; }
	}

	public class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
		internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
	}

	// one control drawn in a frame, as the typed commands and the next frame's mouse press see it
	internal class GUIControl
	{
		internal string kind, text;
		internal Rect rect;            // on screen, in GUI coordinates (y down)
		internal Behaviour owner;
		internal int depth, order, id; // id: its index among its owner's interactive controls in the frame (-1: not interactive)
		internal bool interactive { get { return id >= 0; } }
		internal Vector2 center { get { return new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2); } }

		// lower depth is on top; at the same depth, the one drawn later
		internal bool Above(GUIControl other)
		{
			return other == null || depth < other.depth || (depth == other.depth && order > other.order);
		}

		public override string ToString()
		{
			return kind + " \"" + text + "\" (" + Mathf.RoundToInt(rect.x) + ", " + Mathf.RoundToInt(rect.y) + ", "
				+ Mathf.RoundToInt(rect.width) + ", " + Mathf.RoundToInt(rect.height) + ")";
		}
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin = defaultSkin;
		static Matrix4x4 guiMatrix = Matrix4x4.identity;
		static Color guiColor = Color.white;
		static int guiDepth;
		// the origins of the open groups, scroll views and areas, on the GUI plane before the matrix
		static List<Vector2> origins = new List<Vector2>();
		// and what each lets be seen, on screen: a control outside is neither seen nor clicked, one partly outside is cut
		static List<Rect> clips = new List<Rect>();
		static List<GUIControl> drawn = new List<GUIControl>(), last = new List<GUIControl>();
		static Dictionary<Behaviour, int> depths = new Dictionary<Behaviour, int>();
		static Behaviour owner;
		internal static string OwnerKey { get { return owner == null ? "" : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(owner).ToString(); } }
		static int interactiveCount;
		// the control the mouse was pressed on, until it is released
		static GUIControl target;

		public static Color color { get { return guiColor; } set { guiColor = value; } }
		public static int depth { get { return guiDepth; } set { guiDepth = value; } }
		public static Matrix4x4 matrix { get { return guiMatrix; } set { guiMatrix = value; } }
		public static GUISkin skin { get { return currentSkin; } set { currentSkin = value ? value : defaultSkin; } }

		// ---- what the engine calls

		// a build starts: everything goes
		internal static void ResetState()
		{
			drawn = new List<GUIControl>();
			last = new List<GUIControl>();
			depths.Clear();
			GUILayout.lastFrame.Clear();
			target = null;
			owner = null;
			guiDepth = 0;
			GUIUtility.hotControl = 0;
			ResetBehaviour();
		}

		static void ResetBehaviour()
		{
			guiMatrix = Matrix4x4.identity;
			guiColor = Color.white;
			currentSkin = defaultSkin;
			origins.Clear();
			clips.Clear();
			GUILayout.Clear();
			interactiveCount = 0;
		}

		// at the very start of a frame, before Update: a press picks the topmost control of the last frame under the mouse
		internal static void BeginInput()
		{
			if (!Input.down) return;
			Vector2 p = mousePoint;
			target = null;
			foreach (GUIControl c in last)
				if (c.interactive && c.rect.Contains(p) && c.Above(target)) target = c;
			if (target != null) GUIUtility.hotControl = target.id + 1;
		}

		internal static void BeginFrame() { drawn = new List<GUIControl>(); }

		// one behaviour's OnGUI, with the state reset as Unity does for each; its depth is kept from frame to frame
		internal static void Draw(Behaviour b)
		{
			ResetBehaviour();
			owner = b;
			int start = drawn.Count, d;
			guiDepth = depths.TryGetValue(b, out d) ? d : 0;
			Engine.Send(b, "OnGUI");
			depths[b] = guiDepth;
			for (int i = start; i < drawn.Count; i++) drawn[i].depth = guiDepth;
			owner = null;
		}

		internal static void EndFrame()
		{
			if (Input.up) { GUIUtility.hotControl = 0; target = null; }
			last = drawn;
		}

		// ---- what the typed commands and the tests read

		internal static List<GUIControl> LastFrame { get { return last; } }

		// the last frame's controls, one a line: Button "Explore" (700, 900, 200, 60)
		internal static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GUIControl c in last)
			{
				if (sb.Length > 0) sb.Append('\n');
				sb.Append(c);
			}
			return sb.ToString();
		}

		// the last frame's control with this text (interactive ones first; exact, then any case, then containing it;
		// the topmost of several) and the centre of its rect in GUI coordinates
		internal static bool Find(string text, out Vector2 guiCenter)
		{
			GUIControl found = null;
			for (int pass = 0; pass < 6 && found == null; pass++)
				foreach (GUIControl c in last)
					if ((pass >= 3 || c.interactive) && Matches(c.text, text, pass % 3) && c.Above(found)) found = c;
			guiCenter = found != null ? found.center : Vector2.zero;
			return found != null;
		}

		static bool Matches(string have, string want, int how)
		{
			if (how == 0) return have == want;
			if (how == 1) return string.Equals(have, want, StringComparison.OrdinalIgnoreCase);
			return have.IndexOf(want, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		// ---- recording

		// the mouse on the GUI plane: y down from the top of the screen
		static Vector2 mousePoint { get { return new Vector2(Input.mouse.x, Screen.height - Input.mouse.y); } }

		static Vector2 origin { get { return origins.Count > 0 ? origins[origins.Count - 1] : Vector2.zero; } }

		static Rect clip { get { return clips.Count > 0 ? clips[clips.Count - 1] : new Rect(0, 0, Screen.width, Screen.height); } }

		// a group, scroll view or area: its contents are placed from (x, y) and cut to the visible rect
		internal static void PushOrigin(float x, float y, Rect visible)
		{
			clips.Add(Cut(ToScreen(visible), clip));
			origins.Add(origin + new Vector2(x, y));
		}

		internal static void PopOrigin()
		{
			if (origins.Count > 0) origins.RemoveAt(origins.Count - 1);
			if (clips.Count > 0) clips.RemoveAt(clips.Count - 1);
		}

		static Rect Cut(Rect a, Rect b)
		{
			float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
			return new Rect(x, y, Math.Max(0, Math.Min(a.x + a.width, b.x + b.width) - x), Math.Max(0, Math.Min(a.y + a.height, b.y + b.height) - y));
		}

		internal static Rect ToScreen(Rect r)
		{
			Vector2 o = origin;
			Vector3 a = guiMatrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = guiMatrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
		}

		internal static int NextId() { return interactiveCount++; }

		internal static GUIControl Add(string kind, string text, Rect position, int id)
		{
			GUIControl c = new GUIControl();
			c.kind = kind;
			c.text = text;
			c.rect = Cut(ToScreen(position), clip);
			c.owner = owner;
			c.depth = guiDepth;
			c.order = drawn.Count;
			c.id = id;
			if (c.rect.width > 0 && c.rect.height > 0) drawn.Add(c);
			return c;
		}

		// the text a control is listed by: its own, else its image's name, else its style's name
		internal static string Text(string text, Texture image, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text)) return text;
			if (image && !string.IsNullOrEmpty(image.name)) return image.name;
			return style != null ? style.name : "";
		}

		static string Name(Texture image) { return image ? image.name : ""; }

		static bool IsHot(GUIControl c)
		{
			return target != null && c.interactive && ReferenceEquals(target.owner, c.owner) && target.id == c.id && target.kind == c.kind;
		}

		// the mouse was let go this frame over the control it was pressed on
		static bool Released(GUIControl c) { return IsHot(c) && Input.up && c.rect.Contains(mousePoint); }

		// ---- the controls

		public static void BeginGroup(Rect position) { PushOrigin(position.x, position.y, position); }

		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Add("Group", Text(text, null, style), position, -1);
			PushOrigin(position.x, position.y, position);
		}

		public static void EndGroup() { PopOrigin(); }

		// as Unity's, the scroll position stays within the view (a drag past the end stops there)
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Math.Max(0, Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Math.Max(0, Math.Min(scrollPosition.y, viewRect.height - position.height));
			PushOrigin(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y, position);
			return scrollPosition;
		}

		public static void EndScrollView() { PopOrigin(); }

		public static void Box(Rect position, string text) { Box(position, text, skin.GetStyle("box")); }

		public static void Box(Rect position, string text, GUIStyle style) { Add("Box", Text(text, null, style), position, -1); }

		public static void Label(Rect position, string text) { Label(position, text, skin.GetStyle("label")); }

		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", Text(text, null, style), position, -1); }

		public static void DrawTexture(Rect position, Texture image) { Add("Texture", Name(image), position, -1); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Add("Texture", Name(image), position, -1); }

		// listed with the part of the texture drawn (a counter's digit, say)
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Add("Texture", Name(image) + " " + texCoords, position, -1); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.GetStyle("button")); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Released(Add("Button", Text(content.text, content.image, style), position, NextId()));
		}

		// true every frame while the mouse is held on it
		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			GUIControl c = Add("RepeatButton", Text(text, null, style), position, NextId());
			return IsHot(c) && (Input.held || Input.down) && c.rect.Contains(mousePoint);
		}

		public static bool Toggle(Rect position, bool value, string text) { return DoToggle(position, value, text, skin.GetStyle("toggle")); }

		internal static bool DoToggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Released(Add("Toggle", Text(text, null, style), position, NextId())) ? !value : value;
		}

		// the cells fill the rect, xCount to a row; one record a cell, all one control
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int id = NextId(), columns = Math.Max(1, xCount), rows = (texts.Length + columns - 1) / columns;
			float w = position.width / columns, h = rows > 0 ? position.height / rows : 0;
			GUIStyle style = skin.GetStyle("button");
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(position.x + (i % columns) * w, position.y + (i / columns) * h, w, h);
				if (Released(Add("SelectionGrid", Text(texts[i], null, style), cell, id))) selected = i;
			}
			return selected;
		}

		// a slider held by the mouse takes the value where the mouse is along it
		// the value where the mouse is along the slider's whole length (on screen, uncut)
		internal static float Slide(GUIControl c, Rect whole, float value, float min, float max)
		{
			if (!IsHot(c) || !(Input.held || Input.down || Input.up) || whole.width <= 0) return value;
			float t = (mousePoint.x - whole.x) / whole.width;
			return min + Math.Max(0f, Math.Min(1f, t)) * (max - min);
		}
	}

	// placed in one pass as the calls come: a vertical group goes down, a horizontal one goes right; an element takes
	// the Width/Height it is given, else the remaining width (in a horizontal group: its content's width) and 24 high.
	// In a horizontal group, what stretches (a group or a slider given no width) shares the width that the group's
	// fixed parts left over in the last frame, as Unity's two-pass layout would give it.
	public static class GUILayout
	{
		class Group
		{
			internal bool horizontal;
			internal float x, y, width;   // where it starts (inside the current area) and the width it has
			internal float fixedWidth = -1, fixedHeight = -1;
			internal float along, across; // used along its direction; the largest size across it
			internal float remaining { get { return horizontal ? width - along : width; } }
			internal string key;          // a horizontal group's: its owner and its place in the owner's OnGUI
			internal float stretched;     // a horizontal group's width given to what stretches
			internal int stretching;
		}

		static List<Group> groups = new List<Group>();
		static int horizontals;
		// for each horizontal group of the last frame: its fixed parts' width and how many parts stretched
		internal static Dictionary<string, float[]> lastFrame = new Dictionary<string, float[]>();

		internal static void Clear() { groups.Clear(); horizontals = 0; }

		// the width a stretching element gets in the current group
		static float Stretch()
		{
			Group g = top;
			float[] last;
			if (!g.horizontal) return g.width;
			g.stretching++;
			float w = g.key != null && lastFrame.TryGetValue(g.key, out last) ? (g.width - last[0]) / Math.Max(1, last[1]) : g.width - g.along;
			g.stretched += w;
			return w;
		}

		// outside any area, the whole screen
		static Group top
		{
			get
			{
				if (groups.Count == 0)
				{
					Group screen = new Group();
					screen.width = Screen.width;
					groups.Add(screen);
				}
				return groups[groups.Count - 1];
			}
		}

		static float Option(GUILayoutOption[] options, bool width, float otherwise)
		{
			if (options != null)
				foreach (GUILayoutOption o in options)
					if (o != null && o.isWidth == width) return o.value;
			return otherwise;
		}

		static void Advance(Group g, float w, float h)
		{
			g.along += g.horizontal ? w : h;
			g.across = Math.Max(g.across, g.horizontal ? h : w);
		}

		// the next element's rect in the current group
		static Rect Next(float contentWidth, float height, GUILayoutOption[] options)
		{
			Group g = top;
			float w = Option(options, true, g.horizontal ? contentWidth : g.width), h = Option(options, false, height);
			Rect r = g.horizontal ? new Rect(g.x + g.along, g.y, w, h) : new Rect(g.x, g.y + g.along, w, h);
			Advance(g, w, h);
			return r;
		}

		static void Begin(bool horizontal, GUILayoutOption[] options)
		{
			Group parent = top, g = new Group();
			g.horizontal = horizontal;
			g.x = parent.horizontal ? parent.x + parent.along : parent.x;
			g.y = parent.horizontal ? parent.y : parent.y + parent.along;
			g.fixedWidth = Option(options, true, -1);
			g.fixedHeight = Option(options, false, -1);
			g.width = g.fixedWidth >= 0 ? g.fixedWidth : Stretch();
			if (horizontal) g.key = GUI.OwnerKey + ":" + horizontals++;
			groups.Add(g);
		}

		// a group that ends moves its enclosing group on by its whole size
		static void End()
		{
			if (groups.Count == 0) return;
			Group g = groups[groups.Count - 1];
			groups.RemoveAt(groups.Count - 1);
			if (g.key != null) lastFrame[g.key] = new float[] { g.along - g.stretched, g.stretching };
			float w = g.fixedWidth >= 0 ? g.fixedWidth : (g.horizontal ? g.along : g.width);
			float h = g.fixedHeight >= 0 ? g.fixedHeight : (g.horizontal ? g.across : g.along);
			Advance(top, w, h);
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.Add("Area", "", screenRect, -1);
			GUI.PushOrigin(screenRect.x, screenRect.y, screenRect);
			Group area = new Group();
			area.width = screenRect.width;
			area.fixedHeight = screenRect.height;
			groups.Add(area);
		}

		public static void EndArea()
		{
			if (groups.Count > 0) groups.RemoveAt(groups.Count - 1);
			GUI.PopOrigin();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options); }

		public static void EndHorizontal() { End(); }

		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }

		public static void EndVertical() { End(); }

		public static void Space(float pixels) { top.along += pixels; }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.GetStyle("label");
			Rect r = Next(style.CalcSize(new GUIContent(text)).x, 24, options);
			GUI.Add("Label", GUI.Text(text, null, style), r, -1);
		}

		public static void Label(Texture image, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.GetStyle("label");
			Rect r = Next(style.CalcSize(new GUIContent("", image)).x, 24, options);
			GUI.Add("Label", GUI.Text("", image, style), r, -1);
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Rect r = Next(style.CalcSize(new GUIContent(text)).x, 24, options);
			return GUI.DoToggle(r, value, text, style);
		}

		// a slider stretches: it takes the remaining width in a horizontal group too
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			Rect r = Next(Option(options, true, -1) >= 0 ? 0 : Stretch(), 20, options);
			GUIControl c = GUI.Add("Slider", GUI.Text("", null, GUI.skin.GetStyle("horizontalslider")), r, GUI.NextId());
			value = GUI.Slide(c, GUI.ToScreen(r), value, leftValue, rightValue);
			// listed with where it stands
			c.text += " " + value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}
	}
}
