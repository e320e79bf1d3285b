/*
 * Tracks one idle flag and fires IdleChangedEvent only when a request actually changes it.
 * IsAllowedToIdle can veto entering idle.
 */
using UnityEngine;

// Invokes events to Enable/Disable idling. Note: this does not perform any idle operations.
public class EEIdleManager : EESingletonMonoBehaviour<EEIdleManager, IEEIdleManager>, IEEIdleManager
{
	private bool					IsInIdle;
	private bool					IsAllowedToIdle = true; // This is if idle events can be fired
	
	// Protocol Events
	public event IdleChanged		IdleChangedEvent;
	
	private void Fire_IdleChangedEvent( bool IsIdle )
	{
		Debug.Log( "IdleChangedEvent" );
		
		if( IdleChangedEvent != null )
		{
			IdleChangedEvent(IsIdle);
		}
	}
	
	/// <summary>
	/// Sets the state and fires the event even when nothing changed, and ignores IsAllowedToIdle,
	/// so it can enter idle while idling is disabled.
	/// </summary>
	public void Init( bool IsInIdle )
	{
		DebugIdleState( "EEIdleManager.Init: " + IsInIdle + ":" );
		
		this.IsInIdle = IsInIdle;
		Fire_IdleChangedEvent(IsInIdle);
	}
	
	public void RequestStartIdle()
	{
		if( IsInIdle || !IsAllowedToIdle )
		{
			return;
		}
		
		IsInIdle = true;
		Fire_IdleChangedEvent(IsInIdle);
	}
	
	public void RequestStopIdle()
	{
		if( !IsInIdle )
		{
			return;
		}
		
		IsInIdle = false;
		Fire_IdleChangedEvent(IsInIdle);
	}
	
	/// <summary>
	/// Leaves idle at once, firing false if idle was on. EnableIdling does not re-enter idle by
	/// itself.
	/// </summary>
	public void DisableIdling()
	{
		DebugIdleState( "EEIdleManager.DisableIdling: " );
		
		IsAllowedToIdle = false;
		RequestStopIdle();
	}
	
	public void EnableIdling()
	{
		DebugIdleState( "EEIdleManager.EnableIdling: " );
		
		IsAllowedToIdle = true;
	}
	
	private void DebugIdleState( string message )
	{
		Debug.Log( message + IsInIdle + " " + IsAllowedToIdle );
	}
}
