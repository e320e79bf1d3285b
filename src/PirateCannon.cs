using System.Collections;
using UnityEngine;

public class PirateCannon : MonoBehaviour
{
	
	//game object for cannonball to fly in new spot
	public GameObject muzzlePoint;
	public GameObject projectile;
	public ParticleSystem muzzleParticle;
	
	//hold our starting positions
	Vector3 startingPos;
	Vector3 startingEuler;
	
	//Target
	public GameObject targetRet;
	
	public float recoilForce = 5;
	// Use this for initialization
	void Start ()
	{
		muzzleParticle.enableEmission = false;
		
		//store starting pos and euler
		startingPos = transform.position;
		startingEuler = transform.eulerAngles;
	}
	
	IEnumerator MoveToPosition (GameObject obj, Vector3 pos, float speed)
	{
		float startTime = Time.realtimeSinceStartup;
		float dist = Vector3.Distance(obj.transform.position, pos);
		
		while(dist > .1f)
		{
			dist = Vector3.Distance(obj.transform.position, pos);
			obj.transform.position = Vector3.Lerp (obj.transform.position, pos, (Time.realtimeSinceStartup - startTime) * speed);
			yield return false;
		}
	}
	
	public IEnumerator RotateToTarget (Vector3 rotEuler, float speed)
	{
		float startTime = Time.realtimeSinceStartup;
		float angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
		

		while(angle >= .4f)
		{
			angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
			transform.rotation = Quaternion.Lerp (Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler), (Time.realtimeSinceStartup - startTime) * 1.5f );
			 yield return false;
		}
			yield return true;
	}
	
	IEnumerator RotateCannon()
	{
		yield return StartCoroutine(RotateToTarget(transform.eulerAngles + new Vector3(0,0,recoilForce), 1f));
		yield return StartCoroutine(RotateToTarget(transform.eulerAngles - new Vector3(0,0,recoilForce), 1f));
	}
	
	public IEnumerator ThrowBall()
	{
		SoundManager.PlayClip("canon", false, .6f);
		
		GameObject ballObj = Instantiate(projectile, muzzlePoint.transform.position, muzzlePoint.transform.rotation) as GameObject;
		
		// instantiate the particle that occurs when fired
		Instantiate(muzzleParticle, muzzlePoint.transform.position, muzzlePoint.transform.rotation);
		
		//set the ball to be the parent
		ballObj.transform.parent = transform.parent;
		
		//add a force to the cannon ball fired
		ballObj.rigidbody.AddForce(ballObj.transform.forward * 1f * 250);
		
		
		yield return false;
	}
	
	public void Fire()
	{
		StopAllCoroutines();
		StartCoroutine(ThrowBall());
	}
	
	IEnumerator FireProjectile()
	{
		//spawn it and play it
		muzzleParticle.enableEmission = true;
		muzzleParticle.Emit(10);
		
		
		yield return new WaitForSeconds(.1f);
		muzzleParticle.enableEmission = false;
	}
}
