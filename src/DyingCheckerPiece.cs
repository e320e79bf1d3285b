/*
 * Plays the assigned explosion clip once through the given AudioSource each time Explosion is
 * called.
 */
using UnityEngine;

public class DyingCheckerPiece : MonoBehaviour {
	
	public AudioSource _audioSource;
	
	public AudioClip explosionSound;
	
	public void Explosion()
	{
		_audioSource.PlayOneShot( explosionSound );
	}
}
