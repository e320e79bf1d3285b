/*
 * Plays one-shot sound effects through the AudioSource on the same GameObject, which Start fetches
 * once. Each public method plays one clip assigned in the inspector, and piece moves pick one clip
 * at random from an array.
 */
using UnityEngine;

public class CheckersSoundManager : MonoBehaviour {

	private AudioSource _audioSource;

	public AudioClip[] moveSounds;

	public AudioClip blackWinsGame;
	public AudioClip redWinsGame;

	public AudioClip blackTakesPiece;
	public AudioClip redTakesPiece;

	// Use this for initialization
	void Start () 
	{
		_audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	public void PlayRedPieceTakenSound()
	{
		_audioSource.PlayOneShot( redTakesPiece );
	}
	
	public void PlayBlackPieceTakenSound()
	{
		_audioSource.PlayOneShot( blackTakesPiece );
	}
	
	public void PlayRedWinsSound()
	{
		_audioSource.PlayOneShot( redWinsGame );
	}

	public void PlayBlackWinsSound()
	{
		_audioSource.PlayOneShot( blackWinsGame );
	}

	public void PlayPieceMoves()
	{
		// Random.Range with int arguments leaves out the upper bound, so with three move clips
		// randNum is 0, 1 or 2.
		int randNum = Random.Range( 0, moveSounds.Length );
		_audioSource.PlayOneShot( moveSounds[ randNum ] );
	}
}
