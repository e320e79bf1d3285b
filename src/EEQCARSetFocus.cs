/*
 * On start, asks the camera device to switch to the focus mode set in the Inspector, and logs when
 * the call reports success.
 */
using UnityEngine;

public class EEQCARSetFocus : MonoBehaviour {
	public CameraDevice.FocusMode FocusMode;
	
	// Use this for initialization
	void Start () {
		if(CameraDevice.Instance.SetFocusMode(FocusMode))
		{
			Debug.Log("Changed focus mode to: " + FocusMode.ToString());
		}
		
		CameraDevice.Instance.SetFocusMode(FocusMode);
	}
}
