/*
 * Plays a boo when a ball enters the miss trigger and no point has yet been counted for it.
 */
using UnityEngine;

public class missCollider : MonoBehaviour {
	
	public AudioClip[] booSounds;
	
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Ball"){
			BallScript ball = other.gameObject.GetComponent<BallScript>();
			// Setting ballPointHasBeenCounted keeps the same ball from being booed again on later
			// entries.
			if(!ball.ballPointHasBeenCounted){
				playMissSound();
				ball.ballPointHasBeenCounted = true;
			}
			
		}
	}
	
	void playMissSound(){
		// The random index only builds a numbered boo name. The length of booSounds sets how many
		// names are used.
		int rand = Random.Range(0, booSounds.Length);
		//play random sound
		SoundManager.PlayClip("boo_"+rand.ToString(), false, 1, 0.0f);
		audio.Play();
	}
}
