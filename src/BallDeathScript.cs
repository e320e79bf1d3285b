/*
 * Removes a ball's death effect two seconds after it starts. playSound picks one of the death
 * clips at random.
 */
using System;
using UnityEngine;

public class BallDeathScript : MonoBehaviour {

	private float deathTime;
		public AudioClip[] ballDeathSounds;


	void Start() {
		deathTime = Time.time + 2f;
	}

	void Update() {
		if (Time.time > deathTime) {
			Destroy (gameObject);
		}
	}

		private void playSound() {
			int selected = UnityEngine.Random.Range (0, ballDeathSounds.Length);
			audio.clip = ballDeathSounds [selected];
			audio.Play ();
		}
}
