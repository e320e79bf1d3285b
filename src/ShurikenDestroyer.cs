/*
 * Destroys a target GameObject once the given particle system has no live particles, checked every
 * frame; it can also destroy the target when this component is disabled.
 */
using UnityEngine;

public class ShurikenDestroyer : MonoBehaviour
{
	public ParticleSystem particleToCheck;
	public GameObject gameObjectToDestroy;
	public bool destroyOnDeactivation = false;
	
	// Use this for initialization
	void Start ( )
	{
		
	}
	
	// Update is called once per frame
	void Update ( )
	{
		DestroyIfFinished ( particleToCheck, gameObjectToDestroy );
	}

	void OnDisable()
	{
		if(destroyOnDeactivation && gameObjectToDestroy!=null)
		{
			Destroy(gameObjectToDestroy);
		}
	}


	void DestroyIfFinished( ParticleSystem toCheck, GameObject toDestroy )
	{
		// Does nothing until both references are set, so the check can be armed later.
		if ( toCheck != null && toDestroy != null )
		{
			if ( ! toCheck.IsAlive ( ) )
			{
				Destroy ( toDestroy );
			}
		}
	}
}
