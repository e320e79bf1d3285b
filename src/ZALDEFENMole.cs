/*
 * Drives one spawned mole: it pops up, lives for a random time, then plays a hit or miss clip,
 * frees its spawn point and destroys itself. Update counts down the lifetime and records the clip
 * position. DestroyMe switches to the end state once. Fade then waits for the end clip, releases
 * the ZALDEFENMoleSpawn with a short delay and destroys the mole. OnEnable rebuilds that state after
 * the object is reactivated, because deactivation stops its coroutines.
 */
using UnityEngine;
using System.Collections;

public class ZALDEFENMole : MonoBehaviour {
	
	public ZALDEFENMoleSpawn spawnPointLocated;
	public float TimeAlive = 3f;
	public float RndMinLife = 2f;
	public float RndMaxLife = 5f;
	public bool didHit;
	public float Timer;
	public GameObject stars;
	public Animation moleAnimator;
	
	Vector3 posToMoveTo;
	
	bool isDone;
	float currentClipTime;
	
	void Start () 
	{
		moleAnimator.Play("mole_popup");
		// Start runs after SpawnMole has copied the game's difficulty into RndMinLife and
		// RndMaxLife, so 2 and 5 give a lifetime anywhere from 2 to 5 seconds.
		TimeAlive = Random.Range(RndMinLife,RndMaxLife);
		didHit = false;
	}
	
	void Update () 
	{
		if(!isDone)
		{
			Timer += Time.deltaTime * 1f;
			if(Timer > TimeAlive)
			{
				didHit = false;
				DestroyMe();
			}
		}
		
		// Keeps the clip position so OnEnable can resume the pop-up from the same point after the
		// mole is hidden and shown again.
		if(moleAnimator.gameObject.activeSelf)
			currentClipTime = moleAnimator.animation[ moleAnimator.clip.name ].time;
		
	}
	
	void OnEnable()
	{
		
		// A finished mole whose Fade was cut off by deactivation replays its end clip and restarts
		// Fade; otherwise it would never be destroyed or free its spawn point.
		if(isDone)
		{
			StopAllCoroutines();
			if(!didHit)
			{
				moleAnimator.enabled = false;
				moleAnimator.Stop();
				moleAnimator.enabled = true;
				moleAnimator.Play("miss");
				StartCoroutine(Fade());
				stars.gameObject.SetActiveRecursively(false);
				stars.renderer.enabled = false;
			}
			else
			{
				stars.gameObject.SetActiveRecursively(true);
				stars.renderer.enabled = true;
				
				moleAnimator.enabled = false;
				moleAnimator.Stop();
				moleAnimator.enabled = true;
				moleAnimator.Play("hit");
				StartCoroutine(Fade());
			}
		} 
		else
		{
			// if it is not done yet..
			stars.gameObject.SetActiveRecursively(false);
			stars.renderer.enabled = false;
			moleAnimator.Play();
			moleAnimator[ moleAnimator.animation.clip.name ].time = currentClipTime;
		}
		
	}

	void OnDisable()
	{
		
	}
	
	void OnDestroy()
	{
		
	}
	
    void InvokeMoveUp()
    {
        StartCoroutine(MoveToPosition( this.gameObject, posToMoveTo, .5f));
    }
	
    public void DestroyMe()
    {
		// The isDone guard lets this run only once, so a timeout and a later call can't start two
		// Fade coroutines.
		if(!isDone)
		{
			isDone = true;
			
			StopAllCoroutines();
			
			if(!didHit)
			{
				// If it has not been hit, play the miss animation
				moleAnimator.Play("miss");
				StartCoroutine(Fade());
			}
			else
			{
				// play hit animation
				stars.gameObject.SetActive(true);
				stars.renderer.enabled = true;
				moleAnimator.Play("hit");
				StartCoroutine(Fade());
				SoundManager.PlayClip("molehit_1" , false , 0.6f , 0f);
				TECARGameModuleManager.Instance.AddToCurrentGameScore(1);
				
				
			}
		}
    }
    
    IEnumerator MoveToPosition( GameObject obj, Vector3 pos, float speed)
    {
            float startTime = Time.realtimeSinceStartup;
            float dist = Vector3.Distance(obj.transform.position, pos);
            while (dist > .1f)
            {
                dist = Vector3.Distance(obj.transform.position, pos);
                obj.transform.position = Vector3.Lerp(obj.transform.position, pos, (Time.realtimeSinceStartup - startTime) * speed);
                yield return false;
            }
    }
	
	IEnumerator WaitForAnim(string name)
	{
		while(moleAnimator.IsPlaying( name ))
		{
			yield return false;	
		}
		// return true if done
		yield return true;
	}
	
    IEnumerator Fade()
    {
		// Waits through whichever end clip is playing; the wait for the other clip ends at once
		// because that clip isn't playing.
		yield return StartCoroutine(WaitForAnim("hit"));
		yield return StartCoroutine(WaitForAnim("miss"));
		
		
		// Set its parent free
		spawnPointLocated.shouldRelease = true;
		// The int overload of Random.Range leaves out the upper bound, so the point stays occupied
		// for 1 or 2 more seconds.
		spawnPointLocated.maxTime = Random.Range(1,3);
		
		Destroy(gameObject);
		yield return false;
    }
	
	 IEnumerator FadeMaterial(Material mat, float toValue)
    {
			Color newCol = new Color(mat.color.r , mat.color.g , mat.color.b , toValue);
            float startTime = Time.realtimeSinceStartup;
            while (mat.color.a != toValue)
            {
                mat.color = Color.Lerp(mat.color, newCol, (Time.realtimeSinceStartup - startTime) * .5f);
                yield return false;
            }
			
			yield return true;
    }
}
