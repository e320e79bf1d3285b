/*
 * Spins the object about its local up axis at speed degrees per second, and optionally also about
 * its local right axis.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	public bool shouldRotateRightDir;
	public float speed = 15.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up, Time.deltaTime*speed);
		
		if(shouldRotateRightDir) {
			transform.Rotate(Vector3.right, Time.deltaTime*speed);
		}
		
	}
}
