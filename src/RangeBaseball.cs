/*
 * Lets a ball knock down a RangeTarget on its first hit, then fade and destroy itself. Any
 * collision starts the same sequence of waiting, fading and destroying.
 */
using System.Collections;
using UnityEngine;

public class RangeBaseball : MonoBehaviour
{
	public float TimeToDie;
	public bool hasDied;

	void OnCollisionEnter(Collision col)
	{
		RangeTarget rTarget = col.transform.GetComponent<RangeTarget>();
		
		if(rTarget != null)
		{
			// Only the first target hit counts. Every later collision restarts the TimeToDie wait.
			if(!hasDied)
			{
				hasDied = true;
				rTarget.TurnTargetDown();
				DestroyMe();
			}
			
		}
		else
		{
			DestroyMe();
		}
	}
	
	void DestroyMe()
	{
		StopAllCoroutines();
		StartCoroutine(Fade());
	}
	
	IEnumerator Fade()
	{

		//let us wait, then fade out
		yield return new WaitForSeconds(TimeToDie);
		
		yield return StartCoroutine(FadeMaterial(renderer.material, 0));
		Destroy(gameObject);
		yield return false;
		
	}
	
	IEnumerator FadeMaterial(Material mat, float toValue)
	{
		// color to lerp too
		Color newCol = new Color(mat.color.r, mat.color.g, mat.color.b, toValue);
		
		float startTime = Time.realtimeSinceStartup;
		
		// The lerp factor reaches 1 after 2 real seconds, which sets alpha exactly and ends the
		// loop.
		while (mat.color.a != toValue)
		{
			mat.color = Color.Lerp(mat.color, newCol, (Time.realtimeSinceStartup - startTime) * .5f);
			yield return false;
		}

		yield return true;
	}
}
