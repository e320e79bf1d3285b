using UnityEngine;

public class DavidRotateToCameraAxis : MonoBehaviour {

	public Camera CameraToUse;

    protected void Start()
    {
        CameraToUse = GameObject.Find("ARCamera").GetComponent<Camera>();
    }

	// Update is called once per frame
	protected void Update () {
		// look at the camera 
		LookToCamera();
	}

	protected void LookToCamera() {
		Vector3 dir = transform.position - CameraToUse.transform.position;
		transform.forward = -dir;

		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}
}
