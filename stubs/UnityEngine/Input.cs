// Stand-in for Unity 4's Input and immediate-mode GUI: the host feeds mouse, touches and keys; GUI calls are
// recorded for the host's `screen` view and a Button reports this frame's click. Not the real engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public partial struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323
	}
	public partial class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
		public Vector3 gravity = new Vector3(0, -1, 0), rotationRate, userAcceleration;
	}
	public partial class Compass
	{
		public bool enabled;
		public float magneticHeading, trueHeading, headingAccuracy;
	}

	/// <summary>Input as the host feeds it: mouse button 0, touches, keys, gyroscope and compass.</summary>
	public static partial class Input
	{
		static bool down, held, up, nextDown, nextUp;
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), nextKeysDown = new HashSet<KeyCode>(), nextKeysUp = new HashSet<KeyCode>();
		static readonly SortedDictionary<int, Touch> touchState = new SortedDictionary<int, Touch>();
		static readonly List<(int id, TouchPhase phase, Vector2 at)> touchEvents = new List<(int, TouchPhase, Vector2)>();
		static Touch[] frameTouches = new Touch[0];
		public static Vector3 mousePosition;
		internal static Vector3 mouseDownPosition;
		public static readonly Gyroscope gyro = new Gyroscope();
		public static readonly Compass compass = new Compass();
		static bool MouseIsTouch { get { return !Application.isEditor && Mobile; } }

		/// <summary>Host: mouse button 0 goes down (or up) at the start of the next frame.</summary>
		public static void Mouse(bool press, float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			if (press) nextDown = true; else nextUp = true;
			if (MouseIsTouch) TouchEvent(0, press ? TouchPhase.Began : TouchPhase.Ended, x, y);
		}
		/// <summary>Host: the mouse (and its touch on mobile platforms) moves while held.</summary>
		public static void MouseMove(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			if (MouseIsTouch && (held || nextDown)) TouchEvent(0, TouchPhase.Moved, x, y);
		}
		/// <summary>Host: a finger goes down, moves or lifts.</summary>
		public static void TouchEvent(int id, TouchPhase phase, float x, float y) { touchEvents.Add((id, phase, new Vector2(x, y))); }
		/// <summary>Host: a key goes down (or up) at the start of the next frame.</summary>
		public static void Key(KeyCode key, bool press) { (press ? nextKeysDown : nextKeysUp).Add(key); }

		internal static void BeginFrame()
		{
			down = nextDown; up = nextUp; nextDown = nextUp = false;
			if (down) { held = true; mouseDownPosition = mousePosition; }
			keysDown.Clear(); keysDown.UnionWith(nextKeysDown); keysUp.Clear(); keysUp.UnionWith(nextKeysUp);
			keysHeld.UnionWith(keysDown); nextKeysDown.Clear(); nextKeysUp.Clear();
			foreach (int id in touchState.Keys.ToList())
			{
				Touch t = touchState[id];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) touchState.Remove(id);
				else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchState[id] = t; }
			}
			var later = new List<(int, TouchPhase, Vector2)>();
			var seen = new HashSet<int>();
			foreach (var e in touchEvents)
			{
				if (!seen.Add(e.id)) { later.Add(e); continue; }
				bool known = touchState.TryGetValue(e.id, out Touch t);
				// Here tapCount is always 1. Unity counts quick repeated taps at one spot.
				touchState[e.id] = new Touch { fingerId = e.id, phase = e.phase, tapCount = 1, deltaTime = Time.deltaTime, position = e.at, deltaPosition = known ? e.at - t.position : Vector2.zero };
			}
			touchEvents.Clear(); touchEvents.AddRange(later);
			frameTouches = touchState.Values.ToArray();
		}
		internal static void EndFrame()
		{
			if (up) held = false;
			down = up = false;
			keysHeld.ExceptWith(keysUp); keysDown.Clear(); keysUp.Clear();
		}
		internal static void Reset()
		{
			down = held = up = nextDown = nextUp = false;
			mousePosition = Vector3.zero;
			foreach (var set in new[] { keysHeld, keysDown, keysUp, nextKeysDown, nextKeysUp }) set.Clear();
			touchState.Clear(); touchEvents.Clear(); frameTouches = new Touch[0];
			gyro.attitude = Quaternion.identity; compass.magneticHeading = compass.trueHeading = 0;
		}
		/// <summary>
		/// Only button 0 is tracked here, so any other button number reads false. Unity also
		/// reports button 1 (right) and button 2 (middle).
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held && !up; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// <summary>The touches of a mobile device's screen; none elsewhere.</summary>
		public static Touch[] touches { get { return Mobile ? DeviceTouches : new Touch[0]; } }
		public static int touchCount { get { return touches.Length; } }
		static bool Mobile { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
		/// <summary>The touches the host's touch commands (and, on mobile, the mouse) make, whatever the platform.</summary>
		internal static Touch[] DeviceTouches { get { return (Touch[])frameTouches.Clone(); } }
		/// <summary>Mouse button 0 as one touch.</summary>
		internal static Touch[] MouseTouches
		{
			get
			{
				if (!down && !held && !up) return new Touch[0];
				return new[] { new Touch { fingerId = 0, tapCount = 1, position = mousePosition, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Moved } };
			}
		}
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) && !keysUp.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down; } }
		/// <summary>
		/// Here every axis reads 0 and any name is accepted. Unity returns the axis's value and
		/// throws an ArgumentException for an axis name that is not set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }
	public partial class Event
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
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void BeginGroup(Rect position) { Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero; groups.Push(new Vector2(o.x + position.x, o.y + position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
		internal static Vector2 GroupOffset() { return groups.Count > 0 ? groups.Peek() : Vector2.zero; }
		static Vector2 ToGUI(Vector2 screenPoint) { return screenPoint - GroupOffset(); }

		static bool Widget(string kind, Rect r, string text)
		{
			Event e = Event.current;
			if (e == null) return false;
			if (groups.Count > 0) { r.x += groups.Peek().x; r.y += groups.Peek().y; }
			if (!matrix.isIdentity) { Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0)); r = new Rect(a.x, a.y, b.x - a.x, b.y - a.y); }
			if (e.type == EventType.Repaint) drawn.Add(kind + " " + r + (text == null ? "" : " \"" + text + "\"") + (color.a < 0.995f ? " alpha " + color.a.ToString("0.00") : ""));
			var pressedAt = new Vector2(Input.mouseDownPosition.x, Screen.height - Input.mouseDownPosition.y);
			return e.type == EventType.MouseUp && enabled && r.Contains(e.mousePosition) && (kind != "button" || r.Contains(pressedAt));
		}
		public static bool Button(Rect position, string text) { return Widget("button", position, text); }
		public static bool Button(Rect position, GUIContent content) { return Widget("button", position, content.text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Widget("button", position, text); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Widget("button", position, image == null ? null : image.name); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Widget("button", position, content.text); }
		public static void Label(Rect position, string text) { Widget("label", position, text); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Widget("slider", position, value.ToString("0.###"));
			Event e = Event.current;
			if (e == null || e.type != EventType.MouseUp || !enabled) return value;
			Vector2 p = ToGUI(e.mousePosition);
			if (!position.Contains(p)) return value;
			// Here the value changes only on mouse up, jumping to the release point. Unity's
			// slider follows the drag while the button is held.
			return Mathf.Lerp(leftValue, rightValue, (p.x - position.x) / position.width);
		}
		public static void Label(Rect position, string text, GUIStyle style) { Widget("label", position, text); }
		public static void Box(Rect position, string text) { Widget("box", position, text); }

		static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
		/// <summary>The frame's two GUI passes: input first to the lowest depth (on top), then Repaint from the back.</summary>
		internal static void RunFrame(List<MonoBehaviour> behaviours)
		{
			var gui = behaviours.Where(b => b.GetType().GetMethod("OnGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null).ToList();
			var click = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			drawn.Clear();
			foreach (EventType type in new[] { Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Layout, EventType.Repaint })
			{
				Event.current = new Event { type = type, mousePosition = click };
				var ordered = gui.OrderBy(b => depths.TryGetValue(b, out int d) ? d : 0).ToList();
				if (type == EventType.Repaint) ordered.Reverse();
				foreach (MonoBehaviour b in ordered)
				{
					if (b.destroyed || !b.enabled) continue;
					depth = 0; color = Color.white; enabled = true; matrix = Matrix4x4.identity; groups.Clear();
					Host.Call(b, "OnGUI");
					depths[b] = depth;
				}
			}
			Event.current = null;
			foreach (MonoBehaviour b in depths.Keys.Where(b => b.destroyed).ToList()) depths.Remove(b);
			LastFrame = drawn.ToArray();
		}

	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public partial class Font : Object { }
	public partial class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
	public partial class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}
	public partial class GUIStyle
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
	public partial class GUISkin : Object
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

namespace UnityEngine
{
	public static partial class GUIUtility
	{
		/// <summary>A point in GUI coordinates (inside groups) to screen GUI coordinates.</summary>
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GUI.GroupOffset() + guiPoint; }
		/// <summary>
		/// This is empty here, so GUI.matrix stays as it was. Unity rotates GUI.matrix by the given
		/// angle in degrees about the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
