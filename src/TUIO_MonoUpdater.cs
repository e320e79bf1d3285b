/*
 * Drives the parser from a scene component every frame. It can also draw a debug overlay that
 * shows each cached touch as a square labelled with its list index and touch ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class TUIO_MonoUpdater : MonoBehaviour 
{
	public bool displayGUI = false;
	public int TouchWidth = 100;
	public Texture TouchTexture = null;
	public GUIStyle TextDisplayStyle;
	public bool editorShouldUseMouse = true;

	void Update () 
	{
		TUIO_InputParser.CalculateTouches();
		// Copied after CalculateTouches has run, so an inspector change takes effect on the next
		// frame's pass.
		TUIO_InputParser.EditorShouldUseMouse = editorShouldUseMouse;
	}
	
	
	void OnGUI()
	{
		if (displayGUI)
		{
			// The negative depth draws this overlay above OnGUI output from scripts with a higher
			// depth.
			GUI.depth = -9999;
			
			// A TouchWidth-sized square in the bottom-left corner shows the touch count; the same
			// rect is then re-centred on each touch.
			Rect touchPosition = new Rect(0, Screen.height - TouchWidth, TouchWidth, TouchWidth);
			
			List<CachedTouch> currentTouches = TUIO_InputParser.ActiveTouches;		
				
			GUI.Box(touchPosition, "Touches:\n" + currentTouches.Count);
			
			for (int i = 0; i < currentTouches.Count; i++)
			{
				touchPosition.center = currentTouches[i].CurrentPos;
				
				if (TouchTexture != null)
				{
					GUI.DrawTexture(touchPosition, TouchTexture);
				}
				else
				{
					GUI.Box(touchPosition, string.Empty);
				}
				
				GUI.Label(touchPosition, string.Empty + i + "\n" + currentTouches[i].TouchID, TextDisplayStyle);
			}
		}
	}
}
