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
			down = nextDown; up = nextUp && !nextDown; nextDown = false; if (!up) nextUp = nextUp && down;
			if (down) held = true;
		}
		internal static void EndFrame() { if (up) held = false; down = up = false; }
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

	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		/// <summary>Host view: the last frame's GUI, a line a widget.</summary>
		public static string[] LastFrame = new string[0];
		public static Color color = Color.white;
		public static bool enabled = true;

		static bool Widget(string kind, Rect r, string text)
		{
			Event e = Event.current;
			if (e == null) return false;
			if (e.type == EventType.Repaint) drawn.Add(kind + " " + r + (text == null ? "" : " \"" + text + "\""));
			return e.type == EventType.MouseUp && enabled && r.Contains(e.mousePosition);
		}
		public static bool Button(Rect position, string text) { return Widget("button", position, text); }
		public static void Label(Rect position, string text) { Widget("label", position, text); }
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
			LastFrame = drawn.ToArray();
		}
	}
}
