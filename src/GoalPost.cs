/*
 * Plays a random clip from postHitSounds on the object's AudioSource whenever an object tagged
 * Ball collides with it.
 */
using UnityEngine;

public class GoalPost : MonoBehaviour {
	
	public AudioClip[] postHitSounds;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Ball"){
			playSound();
		}
	}
	
	void playSound(){
		int rand = Random.Range(0, postHitSounds.Length);
		//play random sound
		audio.clip = postHitSounds[rand];
		audio.Play();
	}
}
