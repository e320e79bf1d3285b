/*
 * Orbits the camera around a target at a fixed distance, steered by the mouse. Start takes the
 * starting yaw and pitch from the current rotation. Each Update adds the scaled mouse movement,
 * clamps the pitch, and places the camera on a sphere around the target.
 */
using UnityEngine;



public class CameraScript : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	private float x = 0.0f;
	private float y = 0.0f;
	private Vector3 cameraPosition;
	
	
	// Called before the first iteration of Update()
	void Start() {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	void Update() {
		if (target) {
			x += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime;
			y -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime;
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			transform.rotation = Quaternion.Euler(y, x, 0);
			// Rotating the back vector (0, 0, -distance) by the pitch and yaw puts the camera
			// behind the target, facing it.
			cameraPosition = Quaternion.Euler(y, x, 0) * new Vector3(0.0f, 0.0f, -distance) + target.position;
			transform.position = cameraPosition;
		}
	}
	
	static private float ClampAngle(float angle, float min, float max) {
		// The angle is wrapped only once before clamping, so -400 becomes -40 and is then clamped
		// to the -20 minimum.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
