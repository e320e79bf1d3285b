/*
 * Makes a hammer fade in, then fade out after TimeToDie seconds and destroy its parent object.
 * Hitting an object whose tag contains "Mole" marks that mole as hit, destroys it and restarts the
 * countdown.
 */
using UnityEngine;
using System.Collections;
public class ZALDEFENHammer:MonoBehaviour
{
	public float TimeToDie = 1.5f;
	
	// Use this for initialization
	void Start ()
	{
		DestroyMe();
		// DestroyMe stops all coroutines, so the fade-in has to start after it to run alongside
		// the countdown.
		StartCoroutine(FadeMaterial(renderer.material,1));
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag.Contains("Mole"))
		{
			ZALDEFENMole mole = col.transform.gameObject.GetComponent<ZALDEFENMole>();
			if(mole != null)
			{
				mole.didHit = true;
				mole.DestroyMe();
			}
			// With its collider gone, the fading hammer can't strike more moles. DestroyMe then
			// restarts the countdown and cancels any running fade.
			Destroy(collider);
			DestroyMe();
		}
	}
	void OnEnable()
	{
		DestroyMe();	
	}
	IEnumerator MoveToPosition(GameObject obj, Vector3 pos, float speed)
	{
		float startTime = Time.realtimeSinceStartup;
		float dist = Vector3.Distance(obj.transform.position, pos);
	    while(dist > 0.1f) 
	    {
			dist = Vector3.Distance(obj.transform.position, pos);
			obj.transform.position = Vector3.Lerp(obj.transform.position,pos, (Time.realtimeSinceStartup - startTime) * speed);
			yield return false;
	    } 
	}
	
	
	void DestroyMe()
	{	
		StopAllCoroutines();
		StartCoroutine(Fade());
	}
	
	
	IEnumerator Fade()
	{
		yield return new WaitForSeconds(TimeToDie);
		yield return StartCoroutine(FadeMaterial(renderer.material,0));
		
		Destroy(gameObject.transform.parent.gameObject);
		
		yield return false;
	}
	IEnumerator FadeMaterial(Material mat,float toValue)
	{
		Color newCol = new Color(mat.color.r,mat.color.g,mat.color.b, toValue);
		
		float startTime = Time.realtimeSinceStartup;
		// The lerp factor is elapsed real seconds times 2.5, so it reaches 1 after 0.4 s and sets
		// the alpha exactly to toValue, which ends the loop.
		while(mat.color.a != toValue)
		{
			mat.color = Color.Lerp(mat.color, newCol, (Time.realtimeSinceStartup - startTime) * 2.5f);
			yield return false;
		}
		yield return true;
	}
}
