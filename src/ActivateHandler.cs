/*
 * Keeps the reference object's active state in step with this object, showing it when this object
 * is enabled and hiding it when disabled.
 */
using UnityEngine;

public class ActivateHandler : MonoBehaviour {

	private float startTime;
	private bool init;
	public GameObject reference;

	void Awake () {
		init = true;
		startTime = Time.time + 0.3f;
	}

	void OnEnable() {
		reference.SetActive (true);
	}
	void OnDisable() {
		if(reference != null){
			reference.SetActive (false);
		}
	}
}
