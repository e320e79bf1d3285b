/*
 * Fade restarts a coroutine that lerps AudioToFade.volume toward the target each frame. Its factor
 * grows by 0.05 per real second, so the volume reaches the target after at most 20 seconds.
 */
using UnityEngine;
using System.Collections;

public class FadeVolumeOut : MonoBehaviour {
	public AudioSource AudioToFade;
	public void Fade(float to) {
		StopAllCoroutines();
		StartCoroutine(FadeVolume(to));
	}
	
	IEnumerator FadeVolume(float to) {
		float startTime = Time.realtimeSinceStartup;
		while(AudioToFade.volume != to) {
			AudioToFade.volume = Mathf.Lerp(AudioToFade.volume, to, (Time.realtimeSinceStartup - startTime)*0.05f);
			yield return false;
		}
		yield return true;
	}
}
