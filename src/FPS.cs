/*
 * Counts frames in windows of just over one second of level time and shows the last count as a
 * top-left label; the counter survives scene loads.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	float	timeA;
	public	int	fps;
	public	int	lastFPS;
	
	public GUIStyle textStyle;
	
	void	Start()
	{
		timeA = Time.timeSinceLevelLoad;
		DontDestroyOnLoad(this);
	}
	
	
	// Update is called once per frame
	void	Update ()
	{
		if (Time.timeSinceLevelLoad - timeA <= 1)
		{
			fps++;
		}
		else
		{
			// The +1 counts the frame that closes the window.
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
	
	void OnGUI ()
	{
		GUI.depth = -99;
		GUI.Label (new Rect (0, 0, 100, 100), "" + lastFPS,textStyle);
	}
}
