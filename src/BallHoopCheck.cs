/*
 * Sets didHit when an object whose name contains Basketball enters this trigger while above its
 * centre. The flag stays set until ResetCheck clears it.
 */
using UnityEngine;

public class BallHoopCheck : MonoBehaviour {
	public bool didHit;
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ResetCheck()
	{
		didHit = false;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name.Contains("Basketball"))
		{
			if(col.gameObject.transform.position.y >this.transform.position.y)
			{
				didHit = true;
				Debug.Log("Hit object on top");
			}
		}
	}
}
