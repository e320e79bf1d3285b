/*
 * Pins this object's height to 0.1 after each frame's movement, leaving x and z free.
 */
using UnityEngine;

public class BallShadow : MonoBehaviour {

	private Transform thisTrans;
	private Vector3 pos;

	void Start() {
		thisTrans = transform;
	}


	void LateUpdate() {


		pos = thisTrans.position;
		pos.y = 0.1f;
		thisTrans.position = pos;
	}
}
