/*
 * Swings the object along local z between 4 and 8, advancing 4 degrees of phase each frame.
 */
using UnityEngine;

public class LineAnimation : MonoBehaviour {
	private float rot;
	private float rad;
	private Vector3 pos = new Vector3();
	
	// Update is called once per frame
	void Update () {
		rot += 4f;
		rad = rot * Mathf.Deg2Rad;
		pos.z = 6f + (Mathf.Cos(rad) * 2);
		transform.localPosition = pos;
	
	}
}
