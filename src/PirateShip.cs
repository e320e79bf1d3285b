/*
 * Records a ship's spawn parent and local angles in Awake so that ResetShip can put it back at its
 * parent's origin. SinkShip reports the hit to the pirate game, marks the ship as sunk, attaches
 * sinking particles and starts two parallel coroutines: one lowers the ship and one tilts it.
 * isShipSunk is set at once, but hasReallySunk is set only when the descent loop ends. When a sunk
 * ship is re-enabled during a running game, OnEnable restarts both animations, because
 * deactivation stops the ship's coroutines.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PirateShip : MonoBehaviour
{
	public GameObject SinkingParticles;
	
	//hold our starting positions
	Vector3 startingPos;
	Vector3 startingEuler;
	
	public bool isShipSunk;
	
	public bool hasReallySunk;
	
	// ensures when we reset the game, we are with our parent that spawned us originally
	public Transform ShipOriginalParent;
	// Use this for initialization
	void Awake()
	{
		ShipOriginalParent = transform.parent;
		
		//store starting pos and euler
		startingPos = transform.position;
		startingEuler = transform.localEulerAngles;
	}
	
	public void SinkShip()
	{
		// OnShipHit reparents the ship and toggles its active state before isShipSunk is set, so
		// the OnEnable that this triggers starts nothing, and the animations are started below
		// instead.
		ZALDEFENPirateShootout_App app = FindObjectOfType(typeof(ZALDEFENPirateShootout_App)) as ZALDEFENPirateShootout_App;
		app.OnShipHit(this);
		isShipSunk = true;
		
		
		GameObject particleObj = Instantiate(SinkingParticles, transform.position, transform.rotation) as GameObject;
		
		
		// Parented to the ship so the particles sink and tilt with it.
		particleObj.transform.parent = transform;
		
		StopAllCoroutines();
		StartCoroutine(SinkShipAnim());
		StartCoroutine(RotateShip());
	}
	
	public void ResetShip()
	{
		
		StopAllCoroutines();
		
		
		// OnShipHit moved the ship under the game object, so the spawn parent is restored here
		// before the local position is zeroed.
		transform.parent = ShipOriginalParent;
		
		hasReallySunk = false;
		isShipSunk = false;
		
		transform.localPosition = new Vector3(0, 0, 0);
		transform.localEulerAngles = startingEuler;
		
	}
	
	void OnEnable()
	{
		StopAllCoroutines();
		
		// find app
		ZALDEFENPirateShootout_App app = FindObjectOfType(typeof(ZALDEFENPirateShootout_App)) as ZALDEFENPirateShootout_App;
		
		//double check if the game is complete right now
		if(!app.gameComplete && isShipSunk)
		{
			StartCoroutine(SinkShipAnim());
			StartCoroutine(RotateShip());
		}

	}

	IEnumerator RotateShip()
	{
		// For example, angles (0, 90, 0) give a target of (-40, 60, 0).
		Vector3 rotationToBe = transform.eulerAngles - new Vector3(40, 30, 0);
		yield return StartCoroutine(RotateToTarget(rotationToBe, .025f));
	}
	
	IEnumerator SinkShipAnim()
	{
		// The loop stops within 0.1 units of the target, so the ship ends about 0.7 to 0.8 units
		// lower.
		yield return StartCoroutine(MoveToPosition(gameObject, transform.position - new Vector3(0, .8f, 0), .012f));
		
		isShipSunk = true;
		hasReallySunk = true;
	}
	
	IEnumerator MoveToPosition (GameObject obj, Vector3 pos, float speed)
	{
		float startTime = Time.realtimeSinceStartup;
		float dist = Vector3.Distance(obj.transform.position, pos);
		
		while(dist > .1f)
		{
			dist = Vector3.Distance(obj.transform.position, pos);
			// The lerp factor grows with real time, so it keeps advancing while the pirate game
			// shrinks Time.timeScale on pause.
			obj.transform.position = Vector3.Lerp (obj.transform.position, pos, (Time.realtimeSinceStartup - startTime) * speed);
			yield return false;
		}
	}
	
	public IEnumerator RotateToTarget (Vector3 rotEuler, float speed)
	{
		float startTime = Time.realtimeSinceStartup;
		float angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
		
		// Stops once within 0.4 degrees of the target.
		while(angle >= .4f)
		{
			angle = Quaternion.Angle(Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler));
			transform.rotation = Quaternion.Lerp (Quaternion.Euler(transform.eulerAngles), Quaternion.Euler(rotEuler), (Time.realtimeSinceStartup - startTime) * speed );
			 yield return false;
		}
		
			yield return true;
	}
}
