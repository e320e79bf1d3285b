/*
 * Scales immediate-mode GUI drawn for a fixed design size, ScreenDimension, to fit the real screen
 * with its aspect ratio kept, and centres it with padding on the spare side. Awake and Update copy
 * the inspector values into statics, also in edit mode, so the static helpers read current
 * settings. Callers draw between CalculateGUIResolution and EndCalculation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MetrikGUI : MonoBehaviour
{
#region statics
	
	public static Vector2 ScreenDimensions = new Vector2(320, 480);
    
#endregion
	
#region statics (accessors)
	
	public static MetrikGUI Instance;
	
	public List<GUISkin> CurrentSkins;
	
	public Vector2 ScreenDimension;
	
	public Orientation DeviceOrientation;
	
	public static Orientation DevOrientation;
	
#endregion
	
	private static Rect UsableScreenSpace;
	
	public void Awake()
	{
	    Instance = this;
		DevOrientation = DeviceOrientation;
		ScreenDimensions = Instance.ScreenDimension;
	}
	
	void Start () 
	{
		DevOrientation = DeviceOrientation;
		ScreenDimensions = Instance.ScreenDimension;
		// The screen size is captured only here, so later resolution changes do not reach the
		// scaling.
		UsableScreenSpace = new Rect(0,0,Screen.width,Screen.height);
	}
	
	void Update ()
	{
		DevOrientation = DeviceOrientation;
		ScreenDimensions = ScreenDimension;
	}
		
	
	/// <summary>
	/// Call this to begin drawing the GUI at a specific size.
	/// </summary>
	public static void CalculateGUIResolution()
	{
		Matrix4x4 l_matrix = Matrix4x4.identity;
		
		// aspect calculations
		float padx = 0;
		float pady = 0;
		float ratio = 1;
		
		if(DevOrientation == Orientation.PORTRAIT) //portrait
		{
			// Example: a 320x480 design on a 640x1136 screen compares 0.56 with 0.67, so the else
			// branch runs. It scales by 640/320 = 2 and pads (1136 - 960) / 2 = 88 pixels at top
			// and bottom.
			if(((double)UsableScreenSpace.width) / UsableScreenSpace.height > ScreenDimensions.x / ScreenDimensions.y)
			{
				ratio = UsableScreenSpace.height / ScreenDimensions.y;
				padx = (UsableScreenSpace.width - ScreenDimensions.x * ratio) * 0.5f;
			}
			else
			{
				ratio = UsableScreenSpace.width / ScreenDimensions.x;
				pady = (UsableScreenSpace.height - ScreenDimensions.y * ratio) * 0.5f;
			}
		}
		else if(DevOrientation == Orientation.LANDSCAPE) //landscape
		{
			// Landscape treats the design as rotated and swaps its x and y in every comparison and
			// scale. Any other orientation keeps scale 1 with no padding.
			if(((double)UsableScreenSpace.width) / UsableScreenSpace.height > ScreenDimensions.y / ScreenDimensions.x)
			{
				ratio = UsableScreenSpace.height / ScreenDimensions.x;
				padx = (UsableScreenSpace.width - ScreenDimensions.y * ratio) * 0.5f;
			}
			else
			{
				ratio = UsableScreenSpace.width / ScreenDimensions.y;
				pady = (UsableScreenSpace.height - ScreenDimensions.x * ratio) * 0.5f;
			}
		}
		
		l_matrix.SetTRS(new Vector3(padx, pady, 0), Quaternion.identity, new Vector3(ratio, ratio, ratio));
		
		GUI.matrix = l_matrix;
	}
	
	/// <summary>
	/// Call after drawing so that later GUI code is not scaled.
	/// </summary>
	public static void EndCalculation()
	{
		GUI.matrix = Matrix4x4.identity;
	}
	
	public static GUISkin GetGUISkin(string name)
	{
		return Instance.FindSkin(name);
	}
	
	public GUISkin FindSkin(string guiName)
	{
		foreach(GUISkin skin in CurrentSkins)
		{
			if(skin.name == guiName)
			{
				return skin;
			}
		}
		
		return null;
	}
	
	
	//a method allowing the scale the GUI to a specified ratio, with the effect of
	//interpolating between the source to target, with a speed
	public IEnumerator TransitionGUIRect(Container fromRect, Rect toRect, float speed)
	{
		// Moves only x and y. Mathf.Lerp clamps t at 1, so once elapsed seconds times speed
		// reaches 1, the rect lands exactly on toRect and the loop ends, for example after 0.5 s
		// at speed 2.
		float startTime = Time.realtimeSinceStartup;
		
		while(fromRect.rectPassedByRef.x != toRect.x || fromRect.rectPassedByRef.y != toRect.y)
		{
			fromRect.rectPassedByRef.x = Mathf.Lerp(fromRect.rectPassedByRef.x, toRect.x, (Time.realtimeSinceStartup - startTime) * speed);
			fromRect.rectPassedByRef.y = Mathf.Lerp(fromRect.rectPassedByRef.y, toRect.y, (Time.realtimeSinceStartup - startTime) * speed);
			
			yield return (false);
		}
		
		yield return (false);
	}
}


	[System.Serializable]
	public class Container
	{
		//wraps a rect so it can be shared by reference
		public Rect rectPassedByRef;
	}
