/*
 * Turns the object every frame to face the world origin, using world forward as its up.
 */
using UnityEngine;

public class PointAtZero : MonoBehaviour {
	
	private Vector3 zero = new Vector3(0f, 0f, 0);
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(zero, Vector3.forward);
	}
}
