/*
 * Removes a checker after a random delay. Start picks a start time up to one second ahead, Update
 * plays the animation once when that time passes, and the object is destroyed one second after the
 * start time.
 */
using UnityEngine;

public class CheckerDeathAnimation : MonoBehaviour {

	public Animation _animation;
	private float startedDeathTime;
	private bool startedDeath;
	private float deathTime;

	// Use this for initialization
	void Start () 
	{
		startedDeathTime = Time.time + Random.Range(0, 1.0f);
		deathTime = startedDeathTime + 1.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// start death if required //
		if(startedDeath == false && Time.time > startedDeathTime)
		{
			startedDeath = true;
			_animation.Play();
		}
		
		// destroy checker at end of animation //
		if(Time.time > deathTime)
		{
			// Remove object from scene //
			Destroy(this.gameObject);
		}
	}
}
