/*
 * The protocols of the shared singletons: the level manager and its levels, the app pause and
 * resume events, and the idle manager, with the delegates of their events.
 */
using UnityEngine;

public delegate void LevelsWillStartup( string name );
public delegate void LevelsDidShutdown();
public delegate void LevelDidInstantiate( EELevel level );
public delegate void LevelChanged( IEELevel level );
public delegate void LevelWillEnd( IEELevel level );

public interface IEELevel
{
	void SetLevelManager( IEELevelManager levelManager );
	void LevelDidStart();
	void LevelDidStartClosing();
	bool LevelDidStartClosing_AreYouDoneCheck();
	void LevelDidClose();
}

public interface IEELevelManager
{
	string GetName();
	void SetName( string name );
	IEELevel GetCurrentLevel();
	IEELevel GetNextLevel();
	void SetLevel( EELevel level );
	void ExitCurrentLevel();
}

public delegate void AppStarted();
public delegate void AppStopped();

public interface IEEAppEvents
{
	event AppStarted AppStartedEvent;
	event AppStopped AppStoppedEvent;
}

public delegate void IdleChanged( bool IsIdle );

public interface IEEIdleManager
{
	event IdleChanged IdleChangedEvent;
	void Init( bool IsInIdle );
	void RequestStartIdle();
	void RequestStopIdle();
	void DisableIdling();
	void EnableIdling();
}
