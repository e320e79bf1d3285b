/*
 * Marks a spawn point occupied until a finished mole sets shouldRelease, then frees it after
 * maxTime seconds.
 */
using UnityEngine;

public class ZALDEFENMoleSpawn : MonoBehaviour {

	float Timer;
	public float maxTime;
	
	public bool isOccupied;
	public bool shouldRelease;
	
	// Update is called once per frame
	void Update () {
		
		if(shouldRelease)
		{
			Timer += 1f*Time.deltaTime;
			if(Timer >= maxTime)
			{
				Timer = 0f;
				isOccupied = false;
				shouldRelease = false;
			}
		}
		
		
	}
}
