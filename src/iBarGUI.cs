/*
 * Drives a camera that orbits the earth object: its position is always cameraRotation applied to
 * (0, 0, currentDistance) plus the earth's position, and it then looks at the earth. Pinch changes
 * currentDistance and drags change yaw and pitch. While shouldIdle is true, Update spins the orbit
 * and drifts its distance by itself. Every pinch, drag or tap clears shouldIdle and sends
 * InteruptIdle to this GameObject, and OnIdle turns idling back on. Taps raycast into the scene,
 * skip NGUI widgets, and type out the name of a newly tapped HQ object through typeWriter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so its values can be set in the Unity inspector through the limits field; OnPinch
/// reads zoomEnabled to choose between clamped and free zoom.
/// </summary>
[System.Serializable]
public class iBarLimits
{
    public bool enabled;
    public float xLimitMin;
    public float xLimitMax;
    public float yLimit;
    public bool zoomEnabled;
    public float zoomMax;
    public float zoomMin;
}

public class TECIBarGUI : MonoBehaviour {
	public GameObject ibarInterfaceElements;
	public GameObject earth;
	public GameObject markerPoint;
	
	public Quaternion cameraRotation;
	public Camera mainAppCamera;
	
	/// <summary>
	/// Distance from the earth's centre along the rotated forward axis; clamped zoom keeps it
	/// within [1, 2].
	/// </summary>
	public float currentDistance = 1.5f;
	/// <summary>
	/// The drag delta is divided by this to give degrees, so a drag of 50 turns the orbit 10
	/// degrees at the default of 5.
	/// </summary>
	public float deltaRestricter = 5f;
	/// <summary>
	/// Every Quaternion.Euler call here feeds x in as the Euler y angle (yaw) and y in as the Euler
	/// x angle (pitch).
	/// </summary>
	public Vector3 currentRotationDelta;
	private float actualDist;
	
	public iBarLimits limits;
	
	public float x;
	public float y;
	
	public bool shouldIdle;
	public GameObject hqNode;
	public TypeWriter typeWriter;
	// Use this for initialization
	void Start () {
		ibarInterfaceElements.SetActive(true);
		typeWriter.renderer.enabled = false;
	}
	
	void OnEnable() {
		FingerGestures.OnPinchMove += OnPinch;
	}
	
	void OnDisable() {
		FingerGestures.OnPinchMove -= OnPinch;
	}
	
	void OnDestroy()
	{
		FingerGestures.OnPinchMove -= OnPinch;
		// The interface elements may have been reparented under a camera, so they are destroyed
		// explicitly rather than left behind.
		Destroy(ibarInterfaceElements);
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.I)) {
			MoveTo(new Vector2(-25,133));
		}
		
		if(shouldIdle) {
			currentRotationDelta.x += 10 * Time.deltaTime;
			// A lerp factor of Time.deltaTime eases the distance toward Sin(t+1)+2, which swings
			// between 1 and 3, so idling can leave the [1, 2] range that clamped zoom keeps.
			currentDistance = Mathf.Lerp(currentDistance, Mathf.Sin(Time.time+1)+2, Time.deltaTime);
			cameraRotation = Quaternion.Euler(currentRotationDelta.y, currentRotationDelta.x, 0);
			Vector3 position = cameraRotation * new Vector3(0f, 0f, currentDistance) + earth.transform.position;
       		mainAppCamera.transform.position = position;
			mainAppCamera.transform.LookAt(earth.transform.position);
		}
	}
		
		void GetInterfaceCamera(Camera cam) {
		ibarInterfaceElements.transform.parent = cam.transform;
		// The interface sits 0.4 units ahead of the camera and is parented to it, so it follows
		// every camera move.
		ibarInterfaceElements.transform.position = cam.transform.position + cam.transform.forward * 0.4f;
		}
	void GetMainCamera(Camera cam) {
		mainAppCamera = cam;
	}
	
	public void OnPinch(Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
		StopAllCoroutines();
		shouldIdle = false;
		gameObject.SendMessage("InteruptIdle", SendMessageOptions.DontRequireReceiver);
		
		 if(limits.zoomEnabled) {
			// The delta is applied only inside [1, 2] and the result is then clamped. At 1.99 with
			// delta -100 and deltaTime 0.02 the step is +0.04, giving 2.03, which is clamped to 2.
			if(currentDistance >= 1 && currentDistance <= 2)
				currentDistance += -delta/50 * Time.deltaTime;
			
			if(currentDistance <= 1)
				currentDistance = 1;
			if(currentDistance >= 2)
				currentDistance = 2;
		} else {
			currentDistance += -delta/100 * Time.deltaTime;
		}
					
				
		cameraRotation = Quaternion.Euler(currentRotationDelta.y, currentRotationDelta.x, 0);
       	 Vector3 position = cameraRotation * new Vector3(0f, 0f, currentDistance) + earth.transform.position;
        // Only this path checks for a missing camera; Update and OnDragged need mainAppCamera to
        // be assigned.
        if(mainAppCamera != null) {
			mainAppCamera.transform.position = position;
			mainAppCamera.transform.LookAt(earth.transform.position);
		}
	}
	
	public void OnDragBegin(Vector2 pos) {
		
	}
	
	public void OnDragged(Vector2 delta) {
		StopAllCoroutines();
		shouldIdle = false;
		gameObject.SendMessage("InteruptIdle", SendMessageOptions.DontRequireReceiver);
		currentRotationDelta.x += delta.x/deltaRestricter;
		currentRotationDelta.y += delta.y/deltaRestricter;
		
			
		cameraRotation = Quaternion.Euler(currentRotationDelta.y, currentRotationDelta.x, 0);
       		Vector3 position = cameraRotation * new Vector3(0f, 0f, currentDistance) + earth.transform.position;
       		mainAppCamera.transform.position = position;
			mainAppCamera.transform.LookAt(earth.transform.position);
	}
	
	public void OnDragEnd(Vector2 pos) {
	}
	
	public void OnTap(Vector2 pos) {
		
		Raycaster.Raycast(pos, mainAppCamera);
		GameObject tappedObject = Raycaster.GetRaycastObject();
		RaycastHit hit = Raycaster.Raycast(pos, mainAppCamera);
		shouldIdle = false;
		gameObject.SendMessage("InteruptIdle", SendMessageOptions.DontRequireReceiver);
		if(hit.collider != null) {
			// A hit on an NGUI-tagged collider is a UI touch and ends the tap before any globe
			// object is handled.
			if(hit.collider.tag == "NGUI") {
				return;
			}
		}
		
		if(tappedObject != null) {
			if(tappedObject.transform.name == "Eltera") {
				Application.OpenURL("http://www.carrier.example/business-enterprise/");
				return;
		}
		if(tappedObject.transform.name.Contains("HQ")) {
			if(hqNode != tappedObject) {
				hqNode = tappedObject;
				typeWriter.renderer.enabled = true;
				typeWriter.StartWrite(0.1f, hqNode.name);
				
			}			
			}
		}
	}
	
	float OrbitInertia(float rotace) {
		if(rotace != 0) {
			if(rotace < 0 && rotace > -0) {
				return 0;
			}
			else if(rotace > 0) {
				float ts = rotace - 0.5f*Time.deltaTime;
				if(ts < 0) {
					ts = 0;
				}

				return ts;
			} else if(rotace < -0) {
				float ts = rotace + 0.5f*Time.deltaTime;
				if(ts > 0) {
					ts = 0;
				}

				return ts;
			}
		}
		return 0;
	}
	
	float Clamp(float angle, float min, float max)
	{
    	if (angle < -360F)
    	    angle += 360F;
    	if (angle > 360F)
    	    angle -= 360F;
    	return Mathf.Clamp(angle, min, max);
	}
	
	void OnIdle () {
		// Idling resumes from the current yaw and distance, so the camera does not jump.
		shouldIdle = true;
	}
	
	
	public void MoveTo(Vector2 latlon) {
		StopAllCoroutines();
    }
	
	IEnumerator MoveToPosition() {
		float startTime = Time.realtimeSinceStartup;
		bool hasHitNode = false;
		while(!hasHitNode) {
			RaycastHit rcast;
			if(Physics.Raycast(mainAppCamera.ScreenPointToRay(new Vector2(Screen.width/2, Screen.height/2)), out rcast)) {
				if(rcast.transform.name == "MapMarkerPoint") {
					hasHitNode = true;
				}
			}
			
			mainAppCamera.transform.position = Vector3.Slerp(mainAppCamera.transform.position, markerPoint.transform.position, (Time.realtimeSinceStartup - startTime)*0.05f);
			
			mainAppCamera.transform.eulerAngles = Vector3.Lerp(mainAppCamera.transform.eulerAngles, markerPoint.transform.eulerAngles, (Time.realtimeSinceStartup - startTime)*0.05f);
			yield return false;
		}
		yield return true;
	}
}
