/*
 * Hides its object on wake and tilts it 90 degrees about the x axis.
 */
using UnityEngine;

public class GameParent : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		this.gameObject.SetActive(false);
		Vector3 rot = new Vector3(90f, 0f, 0f);
		this.gameObject.transform.localEulerAngles = rot;
	}
}
