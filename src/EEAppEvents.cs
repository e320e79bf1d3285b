/*
 * Turns Unity pause and resume callbacks into single AppStarted and AppStopped events. The
 * AppIsRunning flag makes a repeated pause or resume fire nothing. Start counts as a resume and
 * destroying the object counts as a pause.
 */
using UnityEngine;

public class EEAppEvents : EESingletonMonoBehaviour<EEAppEvents, IEEAppEvents>, IEEAppEvents 
{
	private bool 					AppIsRunning;
	
	// Protocol Events
	public event AppStarted			AppStartedEvent;
	public event AppStopped			AppStoppedEvent;
	
	private void Fire_AppStarted()
	{		
		if( AppStartedEvent != null )
		{
			AppStartedEvent();
		}
		
		Debug.Log("Fire_AppStarted()");
	}
	
	private void Fire_AppStopped()
	{
		if( AppStoppedEvent != null )
		{
			AppStoppedEvent();
		}
		
		Debug.Log("Fire_AppStopped()");
	}
	
	void Start()
	{
		OnApplicationPause(false);
	}

	void OnApplicationPause(bool pauseStatus) 
	{
        if (pauseStatus)
		{
			if (AppIsRunning)
			{
				Fire_AppStopped();	
				AppIsRunning = false;
			}
        }
		else
		{
			if (!AppIsRunning)
			{
				AppIsRunning = true;
		        Fire_AppStarted();
			}
        }
    }
	
	/// <summary>
	/// Runs the pause path so that an app still marked running reports a stop when this singleton
	/// is destroyed.
	/// </summary>
	override protected void OnDestroy()
	{
		base.OnDestroy();
		
		OnApplicationPause(true);
	}	
}
