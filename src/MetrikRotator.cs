/*
 * While rotation is on, which it is from the start, spins the object about its own position around
 * RotateAxis at Speed degrees per second.
 */
using UnityEngine;

public class MetrikRotator : MonoBehaviour {
	public Vector3 RotateAxis;
	public float Speed;
	private bool IsRotating = true;

	
	// Update is called once per frame
	void Update () {
		if(IsRotating)
			this.transform.RotateAround(this.transform.position, RotateAxis,Time.deltaTime * Speed);
			
	}
	
	public void StartRotation()
	{
		IsRotating = true;
	}
	public void StopRotation()
	{
		IsRotating = false;
	}
}
