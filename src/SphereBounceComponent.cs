/*
 * On start, records the position as col and the point 10 units above it as aimCol. Each frame it
 * sets matCol to col bobbing ±3 units vertically.
 */
using UnityEngine;

public class SphereBounceComponent : MonoBehaviour {
	public GameObject cubeMaterial;
	public bool enabled;
	public Vector3 col;
	public Vector3 aimCol;
	private float timerCol;
	private Vector3 matCol;
	// Use this for initialization
	
	void Start () {
		col = transform.position;
		aimCol = transform.position + new Vector3(0, 10, 0);
	}
	
	// Update is called once per frame
	void Update () {
		matCol.x = col.x;
		matCol.z = col.z;
		matCol.y = col.y + Mathf.Sin(Time.time*3) * 3;
	}
}
