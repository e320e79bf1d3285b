/*
 * Touch-driven replacements for GUI.Button. Each overload draws the normal button but ignores its
 * click result. It returns true only when a cached touch in the Up state both began and ended
 * inside the button's rect. At most one button call returns true per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZALDEFEN_GUI
{
	private static List<CachedTouch> currentTouchState = new List<CachedTouch>();
	private static int touchUsedOnFrameNumber = 0;
	
	
	public static bool Button(Rect position, string text)
	{
		GUI.Button(position, text);
		return ButtonInputLogic(position);	
	}

	
	public static bool Button(Rect position, Texture image)
	{
		GUI.Button(position, image);
		return ButtonInputLogic(position);
	}

	public static bool Button(Rect position, GUIContent content)
	{
		GUI.Button(position, content);
		return ButtonInputLogic(position);
	}

	public static bool Button(Rect position, string text, GUIStyle style)
	{
		GUI.Button(position, text, style);
		return ButtonInputLogic(position);
	}

	public static bool Button(Rect position, Texture image, GUIStyle style)
	{
		GUI.Button(position, image, style);
		return ButtonInputLogic(position);
	}

	public static bool Button(Rect position, GUIContent content, GUIStyle style)
	{
		GUI.Button(position, content, style);
		return ButtonInputLogic(position);
	}
	
	private static bool ButtonInputLogic(Rect position)
	{
		// Once a button has fired, every later call in the same frame returns false, even across
		// several OnGUI events.
		if (touchUsedOnFrameNumber >= Time.frameCount)
		{
			return false;
		}
		
		if (Event.current == null)
		{
			return false;
		}
		
		if (Event.current.type == EventType.Repaint)
		{
			return false;
		}
		
		// Reading AllTouches also runs the parser's update if it has not yet run this frame.
		currentTouchState = TUIO_InputParser.AllTouches;
		
		// skip if there is no touch
		if (currentTouchState.Count == 0)
		{
			return false;
		}
		
		// skip if it is not up
		CachedTouch touch = currentTouchState.Find(t => t.CurrentState == CachedTouch.TouchState.Up) ?? currentTouchState[0];
		if (touch.CurrentState != CachedTouch.TouchState.Up)
		{
			return false;
		}
		
		// Moves the rect into screen coordinates, adding any offset from enclosing GUI groups,
		// before touch positions are tested; the rect's size is unchanged.
		Vector2 screenPt = GUIUtility.GUIToScreenPoint( new Vector2(position.x, position.y) );
		position.x += screenPt.x - position.x;
		position.y += screenPt.y - position.y;
		
		// skip if it is not begun in the rect
		if (!position.Contains(touch.InitialPos))
		{
			return false;
		}
		
		// skip if it did not end in the rect
		if (!position.Contains(touch.CurrentPos))
		{
			return false;
		}
		
		// Records the frame so that no other button can fire in it.
		touchUsedOnFrameNumber = Time.frameCount;

		return true;
	}
	
}
