/*
 * Base for a level that the manager instantiates, hands itself to through SetLevelManager, and
 * drives through the start, closing and closed callbacks.
 */
using UnityEngine;

public class EELevel : MonoBehaviour, IEELevel
{
	private IEELevelManager levelManager;
	public object model;

	#region IEELevel
	
	public void SetLevelManager( IEELevelManager levelManager )
	{
		this.levelManager = levelManager;
	}
	
	public virtual void LevelDidStart()
	{
	}
	
	public virtual void LevelDidStartClosing()
	{
	}	
	
	/// <summary>
	/// The manager polls this each frame while closing, and the level stays alive until it returns
	/// true.
	/// </summary>
	public virtual bool LevelDidStartClosing_AreYouDoneCheck()
	{
		return true;
	}
	
	public virtual void LevelDidClose()
	{
	}	
	
	#endregion	
	
	//this is what's used to exit levels, internally it starts the closing process
	//through the level manager.
	public void ExitLevel()
	{
		levelManager.ExitCurrentLevel();
	}
}
