/*
 * Each method plays one named clip through SoundManager. Start and Update are empty. The private
 * parameterless methods can be reached by name, for example from Unity animation events or
 * SendMessage.
 */
using UnityEngine;

public class ValmevexIntroTickerSequencer : MonoBehaviour 
{
	void Start () 
    {	
	}
	
	void Update () 
    {
	}

	void PlayTap()
	{
	    SoundManager.PlayClip( "Tap", false );
	}
	void FireTickerBoard1()
	{
	    SoundManager.PlayClip( "TickerBoard1", false );
	}
	void FireTickerBoard2()
	{
	    SoundManager.PlayClip( "TickerBoard2", false );
	}
	void FireTickerBoard3()
	{
	    SoundManager.PlayClip( "TickerBoard3", false );
	}
	void FireTickerBoard4()
	{
	    SoundManager.PlayClip( "TickerBoard4", false );
	}
}
