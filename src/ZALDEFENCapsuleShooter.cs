using UnityEngine;

public class ZALDEFENCapsuleShooter : MonoBehaviour {

    public bool isEnabled;
    public Vector3 startingPos;
    public float force = 10f;

	// Use this for initialization
	void Start () {
        startingPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	    if (isEnabled)
        {
            transform.Translate(Vector3.forward * force);
        }
	}
}
