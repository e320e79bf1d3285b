using UnityEngine;

public class ZALDEFENDavid_Sounds : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}

	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnAnimEvent()
    {
        SoundManager.PlayClip("wind", false, 0.9f, 0);
    }
}
