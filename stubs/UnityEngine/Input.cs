// Stand-in for Unity 4's Input and immediate-mode GUI: the host feeds the mouse; GUI calls are
// recorded for the host's `screen` view and a Button reports this frame's click. Not the real engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		static bool down, held, up, nextDown, nextUp;
		public static Vector3 mousePosition;
		/// <summary>Host: mouse button 0 goes down (or up) at the start of the next frame.</summary>
		public static void Mouse(bool press, float x, float y) { mousePosition = new Vector3(x, y, 0); if (press) nextDown = true; else nextUp = true; }
		internal static void BeginFrame()
		{
			down = nextDown; up = nextUp; nextDown = nextUp = false;
			if (down) held = true;
		}
		internal static void EndFrame() { if (up) held = false; down = up = false; }
		internal static void Reset() { down = held = up = nextDown = nextUp = false; mousePosition = Vector3.zero; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }
	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
	}

	public static partial class GUI
	{
		static readonly List<string> drawn = new List<string>();
		/// <summary>Host view: the last frame's GUI, a line a widget.</summary>
		public static string[] LastFrame = new string[0];
		public static Color color = Color.white;
		public static bool enabled = true;

		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		public static GUISkin skin = new GUISkin();
		public static int depth;
		public static void BeginGroup(Rect position) { Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero; groups.Push(new Vector2(o.x + position.x, o.y + position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		static bool Widget(string kind, Rect r, string text)
		{
			Event e = Event.current;
			if (e == null) return false;
			if (groups.Count > 0) { r.x += groups.Peek().x; r.y += groups.Peek().y; }
			if (e.type == EventType.Repaint) drawn.Add(kind + " " + r + (text == null ? "" : " \"" + text + "\"") + (color.a < 1f ? " alpha " + color.a.ToString("0.00") : ""));
			return e.type == EventType.MouseUp && enabled && r.Contains(e.mousePosition);
		}
		public static bool Button(Rect position, string text) { return Widget("button", position, text); }
		public static void Label(Rect position, string text) { Widget("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Widget("label", position, text); }
		public static void Box(Rect position, string text) { Widget("box", position, text); }

		internal static void RunFrame(List<MonoBehaviour> behaviours)
		{
			var gui = behaviours.Where(b => b.GetType().GetMethod("OnGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null).ToList();
			var click = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			drawn.Clear();
			foreach (EventType type in new[] { Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Layout, EventType.Repaint })
			{
				Event.current = new Event { type = type, mousePosition = click };
				foreach (MonoBehaviour b in gui) if (!b.destroyed && b.enabled) Host.Call(b, "OnGUI");
			}
			Event.current = null;
			groups.Clear();
			LastFrame = drawn.ToArray();
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Font : Object { }
	public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
	public class RectOffset { public int left, right, top, bottom; }
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; font = other.font; wordWrap = other.wordWrap; alignment = other.alignment; normal = other.normal; border = other.border; }
		public static GUIStyle none { get { return new GUIStyle(); } }
		float LineHeight { get { return fontSize > 0 ? fontSize * 1.2f : 16f; } }
		/// <summary>Text size by a fixed advance of half the font size per character.</summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * LineHeight / 2.4f, LineHeight); }
		public float CalcHeight(GUIContent content, float width)
		{
			float w = CalcSize(content).x;
			return LineHeight * (wordWrap && width > 0 ? Mathf.Max(1f, Mathf.Ceil(w / width)) : 1f);
		}
	}
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle FindStyle(string styleName)
		{
			if (string.Equals(styleName, "label", System.StringComparison.OrdinalIgnoreCase)) return label;
			foreach (GUIStyle s in customStyles) if (s.name == styleName) return s;
			return null;
		}
		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName) ?? new GUIStyle { name = styleName }; }
	}
}
