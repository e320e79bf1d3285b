/*
 * Turns the object every frame to face the world origin, using world forward as its up.
 */
using UnityEngine;

public class PointAtZero : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(Vector3.zero, Vector3.forward);
	}
}
