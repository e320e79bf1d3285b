/*
 * Pops a goal message in with a bounce, shrinks it away, and destroys it after two seconds.
 */
using UnityEngine;

public class GoalMessageScript : MonoBehaviour {
	private float killTime;
	
	// Use this for initialization
	void Start () {
		Vector3 scale = new Vector3(.01f, .01f, .01f);
		this.gameObject.transform.localScale = scale;
		
		//using itween
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", .15f, "y", .15f, "z", .15f, "easeType", "easeOutBounce", "time",  1));
		// The second tween waits 1.1 seconds, just after the 1-second bounce ends, and shrinks
		// over 0.3 seconds, finishing before the 2-second destroy.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", .01f, "y", .01f, "z", .01f, "easeType", "easeInQuad", "time", .3, "delay", 1.1));
		
		killTime = Time.time + 2f;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > killTime) {
			//Destroy the game object
			Destroy(this.gameObject);
		}
	}
	
}
