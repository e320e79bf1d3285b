/*
 * Runs at most one level at a time as a state machine polled from Update. SetLevel queues a prefab
 * and asks the current level to start closing. Each frame the manager waits for that level's done
 * check, destroys it, and then instantiates the queued prefab. Startup and shutdown events fire
 * around the first and the last level.
 */
using UnityEngine;

public class EELevelManager : EESingletonMonoBehaviour<EELevelManager, IEELevelManager>, IEELevelManager
{
	private bool LevelsStarted;
	private EELevel CurrentLevel;
	private bool ClosingCurrentLevel;
	private EELevel WantedNextLevel;
	private string name = string.Empty;

	#region Events
	
	public event LevelsWillStartup LevelsWillStartupEvent;
	public event LevelsDidShutdown LevelsDidShutdownEvent;
	public event LevelDidInstantiate LevelDidInstantiateEvent;	
	public event LevelChanged LevelChangedEvent;
	public event LevelWillEnd LevelWillEndEvent;
	
	private void Fire_LevelsWillStartupEvent( string name )
	{
		Debug.Log( string.Format("LevelsWillStartupEvent({0})", name) );
		
		if( LevelsWillStartupEvent != null )
		{
			LevelsWillStartupEvent(name);
		}
	}
	
	private void Fire_LevelsDidShutdownEvent()
	{
		Debug.Log( string.Format("LevelsDidShutdownEvent()") );
		
		if( LevelsDidShutdownEvent != null )
		{
			LevelsDidShutdownEvent();
		}
	}
	
	private void Fire_LevelDidInstantiateEvent( EELevel level )
	{
		Debug.Log( string.Format("LevelDidInstantiateEvent({0})", level.GetType().ToString()) );
		
		if( LevelDidInstantiateEvent != null )
		{
			LevelDidInstantiateEvent(level);
		}
	}	
	
	private void Fire_LevelChangedEvent( IEELevel level )
	{
		Debug.Log( string.Format("LevelChangedEvent({0})", level.GetType().ToString()) );
		
		if( LevelChangedEvent != null )
		{
			LevelChangedEvent(level);
		}
	}
	
	private void Fire_LevelWillEndEvent( IEELevel level )
	{
		Debug.Log( string.Format("LevelWillEndEvent({0})", level.GetType().ToString()) );
		
		if( LevelWillEndEvent != null )
		{
			LevelWillEndEvent(level);
		}
	}
	
	#endregion
	
	private void Update()
	{
		CheckStartAnyWantedLevel();
	}
	
	private void CheckStartAnyWantedLevel()
	{	
		#region Is Current Level closed?
	
		// Example: with A running, SetLevel(B) starts A closing. On the frame A's check returns
		// true, A is closed and destroyed, and the block below starts B in that same frame.
		if( ClosingCurrentLevel &&
			CurrentLevel &&
		   	CurrentLevel.LevelDidStartClosing_AreYouDoneCheck() )
		{
			EndCurrentLevel();
			ClosingCurrentLevel = false;
			
			// Case when closing out last level and don't need to start a new one
			// In this case we need to notify that all levels are done so anything dependent
			// on it can begin doing work before a new level comes in
			if( LevelsStarted && WantedNextLevel == null )
			{
				LevelsStarted = false;
				Fire_LevelsDidShutdownEvent();
			}
		}
		
		#endregion
		
		#region Is Level Wanted to Start?
		
		if( WantedNextLevel &&
			CurrentLevel == null )
		{
			EELevel nextLevel = WantedNextLevel;
			WantedNextLevel = null;
			StartLevel( nextLevel );
		}
		
		#endregion
	}
	
	private void EndCurrentLevel()
	{
		if( CurrentLevel )
		{
			CurrentLevel.LevelDidClose();
			
			Fire_LevelWillEndEvent(CurrentLevel);
			
			// Destroys the instantiated clone, never the prefab that was passed to SetLevel.
			Destroy( CurrentLevel.gameObject );
			
			CurrentLevel = null;
		}
	}
	
	private void StartLevel( EELevel level )
	{
		if( level )
		{
			if( !LevelsStarted )
			{
				LevelsStarted = true;
				Fire_LevelsWillStartupEvent( name );
			}
			
			// The argument serves only as a prefab, and the running level is a fresh clone of it
			// each time.
			CurrentLevel = Instantiate( level, Vector3.zero, Quaternion.identity ) as EELevel;
			
			if( CurrentLevel )
			{
				CurrentLevel.SetLevelManager( this );
				
				Fire_LevelDidInstantiateEvent( CurrentLevel );
				
				CurrentLevel.LevelDidStart();
			}
						
			Fire_LevelChangedEvent( CurrentLevel );
		}
	}	
	
	/// <summary>
	/// Clears the bookkeeping without closing or destroying the current level and without firing
	/// events.
	/// </summary>
	public void Reset()
	{
		LevelsStarted = false;
		CurrentLevel = null;
		ClosingCurrentLevel = false;
		WantedNextLevel = null;
		name = string.Empty;
	}
	
	#region IEELevelManager
	
	public string GetName()
	{
		return name;
	}
	
	public void SetName( string name )
	{
		this.name = name;
	}
	
	public IEELevel GetCurrentLevel()
	{
		return CurrentLevel;
	}
	
	public IEELevel GetNextLevel()
	{
		return WantedNextLevel;
	}
	
	/// <summary>
	/// Closing starts only once. While a level is queued or closing, another call just replaces the
	/// queued prefab, and passing null then means no level follows.
	/// </summary>
	public void SetLevel( EELevel level )
	{
		// Ensure we don't have a level in the process of closing
		if( CurrentLevel && WantedNextLevel == null && !ClosingCurrentLevel )
		{
			ClosingCurrentLevel = true;
			CurrentLevel.LevelDidStartClosing();
		}
		
		WantedNextLevel = level;
	}	
	
	public void ExitCurrentLevel()
	{
		// Ignored while closing, so an exit cannot cancel a level already queued to replace the
		// current one.
		if( !ClosingCurrentLevel )
		{
			SetLevel( null );
		}
	}
	
	#endregion
}
