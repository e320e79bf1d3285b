/*
 * Base class for each marker game. It holds the score, the active and complete flags and the input
 * gate, and keeps the best score per gameName through AppSaver. Create saves, then starts a fresh
 * round. Pause nearly stops time, pauses sounds and saves; Resume undoes that; End finishes the
 * round and saves. Subclasses override these and call the base versions.
 */
using UnityEngine;

[System.Serializable]
public class StartingTransforms
{
	public Vector3 Position;
	public Vector3 Euler;
	public Vector3 Scale;
}
public class TECARGame : MonoBehaviour {
	
	public string gameName;
	public string gameMarker;
	
	public bool isActive;
	public int gameScore;
	
	public float gameTime;
	
	public GUISkin skin;
	
	public float totalGameTime;
	public bool gameComplete;
	
	public Texture2D instructionsTex;
	
	/// <summary>
	/// False until the player dismisses the instructions; Create resets it.
	/// </summary>
	protected bool isDoneInput;
	
	public virtual void Start()
	{
		// If the game has been here , dont save a new key
		if(!AppSaver.DoesPrefExist("zaldefenAR_" , gameName))
		{
			AppSaver.SaveIntValue("zaldefenAR_" , gameName , 0);
		}
		else
		{
		}
			
		
	}
	
	public virtual void Run()
	{
		if(Input.GetKeyDown(KeyCode.I))
		{
			gameScore++;
		}
		
		if(Input.GetKeyDown(KeyCode.O))
		{
			SaveScore();
		}
		
	}
	
	
	
	public virtual void Create()
	{
		// Destroy All before starting!
		SoundManager.DestroyAll();
		SaveScore();
		Time.timeScale = 1f;
		isDoneInput = false;
		gameComplete = false;
		isActive = true;
	}
	
	public virtual void End()
	{
		gameComplete = true;
		isActive = false;
		SoundManager.DestroyAll();
		// Save main score
		SaveScore();
	}
	
	private void SaveScore()
	{
		// Save only the bigger one		
		if(AppSaver.DoesPrefExist("zaldefenAR_"  , gameName))
		{
			// Uses <=, so an equal score also rewrites the stored value.
			if(AppSaver.LoadIntValue("zaldefenAR_" , gameName)  <= gameScore)
			{
				print("saving score of : " + gameScore);
				AppSaver.SaveIntValue("zaldefenAR_" , gameName , gameScore);
			}
		}
		else
		{
			AppSaver.SaveIntValue("zaldefenAR_" , gameName , gameScore);
		}
	}
	
	public virtual void Pause()
	{
		// A tiny scale still multiplies deltaTime, so timers driven by it barely move while
		// paused.
		Time.timeScale = .0001f;
		SoundManager.PauseAll();
		isActive = false;
		SaveScore();
	}
	
	public virtual void Resume()
	{
		SoundManager.UnPause();
		Time.timeScale = 1f;
		isActive = true;
	}
	
	public virtual void AddToGameScore(int score)
	{
		gameScore += score;
	}
}
