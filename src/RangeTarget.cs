using System.Collections;
using UnityEngine;

public class RangeTarget : MonoBehaviour
{
	
	//quaternion to store the original rotation of the target
	Quaternion rot;
	
	//new rot
	 public Vector3 newRot = new Vector3(0, 0, 270);
	
	// if we have already been shot down
	bool hasBeenKnockedDown;
	
	
	//this function is called when the target is hit with a projectile bolt
	public void TurnTargetDown()
	{
		SoundManager.PlayClip("woodhit");
		//rotate to the new euler angles to simulate shot down
		if(!hasBeenKnockedDown)
		{
			TECARGameModuleManager.Instance.AddToCurrentGameScore(1);
			hasBeenKnockedDown = true;
			StopAllCoroutines();
			StartCoroutine(RotateToTarget(newRot));
		}
	}
	
	//function to reset the target
	public void ResetTarget()
	{
		hasBeenKnockedDown = false;
		StopAllCoroutines();
		StartCoroutine(RotateToTarget(new Vector3(0,0,0)));
	}
	
	
	//function to call rotation logic
	public IEnumerator RotateToTarget (Vector3 rotEuler)
	{
		float startTime = Time.realtimeSinceStartup;
		float angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
		

		while(angle >= .4f)
		{
			angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
			transform.rotation = Quaternion.Lerp (Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler), (Time.realtimeSinceStartup - startTime) * .7f );
			 yield return false;
		}
			yield return true;
	}
}
