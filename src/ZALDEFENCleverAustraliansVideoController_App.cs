/*
 * Handles taps on 3D video controls seen through the object named ARCamera and keeps a time label
 * up to date. Each tap raycasts from the pointer and acts on the name of the hit object: Play
 * resumes only after a pause made here, Pause pauses, Skip moves the position on by 10 and Restart
 * seeks to 0 and resumes. The label shows the current position and the length as mm:ss.
 */
using System;
using UnityEngine;

public class ZALDEFENCleverAustraliansVideoController_App : MonoBehaviour {
    public UIVideoPlaybackController videoController;
    public TextMesh TimeLabel;
    public UISlider SliderControl;
    private Camera ARCamera;
    private bool isIntentionalPause;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // In the editor Update returns at once, so neither taps nor the label are handled there.
        if (Application.isEditor)
            return;
		if (Input.GetMouseButtonDown(0))
		{
			// The camera is looked up again on every tap.
			ARCamera = GameObject.Find("ARCamera").GetComponent<Camera>();
		    RaycastHit hit = Raycaster.Raycast(Input.mousePosition, ARCamera);
		    if (hit.transform != null && hit.transform.gameObject != null)
		    {
		        Debug.Log(hit.transform.name);
		        if (hit.transform.name == "Play")
		        {
		            // Play does nothing unless the video was paused with the Pause button here.
		            if (isIntentionalPause)
		            {
		                videoController.ResumeVideo();
		                isIntentionalPause = false;
		            }
		        }
		        else if(hit.transform.name == "Pause")
		        {
		            isIntentionalPause = true;
		            videoController.PauseVideo();
		        }
		        else if (hit.transform.name == "Skip")
		        {
		            videoController.IncrementPlaybackPosition(10, false);
		        }
		        else if (hit.transform.name == "Restart")
		        {
		            videoController.SetPlaybackPosition(0, false);
                    videoController.ResumeVideo();
		        }
		    }
		}
        if (TimeLabel != null && videoController != null)
        {
            string curTime = FormatTimeSpan(videoController.CurrentPlaybackPosition);
            string endTime = FormatTimeSpan(videoController.VideoLength);

            TimeLabel.text = curTime + " / " + endTime;
        }
	}
    public static string FormatTimeSpan(float time)
    {
        // Minutes leaves out whole hours, so 3725 seconds shows as 02:05.
        var timeSpan = TimeSpan.FromSeconds(time);

        return string.Format(
            "{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
    }
    private void OnSliderChanged(float sliderValue)
    {
        if (videoController != null)
        {
            // The position is the slider value times 100, so 0.5 seeks to 50.
            videoController.SetPlaybackPosition(sliderValue * 100.0f, false);
        }
    }
}
