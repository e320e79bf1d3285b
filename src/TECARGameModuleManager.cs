using System.Collections.Generic;
using UnityEngine;
using System;

public class TECARGameModuleManager : MonoBehaviour
{
	public static TECARGameModuleManager Instance;
	
	//List of available modules
	public List<TECARGame> AvailableARGAmes;
	
	public TECARGame PreviousARGame;
	
	public TECARGame CurrentARGAme;
	
	//skin
	public GUISkin skin;
	
	//are we tracking the marker
	public bool isTracking;
	
	public Texture2D triggerTex;
	
	// back stopping
	public SceneQuitter quitter;
	
	//current score
	float totalScore = 0;
	
	//private share screen anim stuff
	float ShareScreenCurrentLerpVal;
	float ShareScreenDesiredLerpVal;
	float previousFrameRealTime = 0;
	Vector2 ShareScreenPos;
	bool isShareScreenActive;
	Vector2 currentPos;
	bool isMoving;
	
	public static Action<string> OnGameDestroyed;
	
	
	//new video stuff
	public Container ShareScreenRectCont;
	public Camera sceneARCamera;
	
	
	
	//new markers logic
	public bool InvokedCreation = false;
	string markerName;
	public List<ImageTargetBehaviour> _Markers;
	
	void Awake()
	{
		
		Instance = this;
		ShareScreenRectCont.rectPassedByRef.x = Screen.width;
		
	}
	
	
	
	void Start()
	{

		TECARGame[] arGames = FindObjectsOfType(typeof(TECARGame)) as TECARGame[];
		
		// add to list
		AvailableARGAmes.Clear();
		
		foreach(TECARGame game in arGames)
		{
			AvailableARGAmes.Add(game);
		}
		
		DownloadAllVideos();
		previousFrameRealTime = Time.realtimeSinceStartup;
	}
	

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.D))
		{
			PlayerPrefs.DeleteAll();
		}
		
		if(CurrentARGAme != null)
		{
	
			//run the game logic for current game (will stop playing if tracker is lost)
			CurrentARGAme.Run();
		}
		
		
		//lerp the share screen value to the desired val
		float lerpToValue = 4f;
		float deltaTime = (Time.realtimeSinceStartup - previousFrameRealTime);
		
		previousFrameRealTime = Time.realtimeSinceStartup;
		
		ShareScreenCurrentLerpVal = Mathf.MoveTowards(ShareScreenCurrentLerpVal, ShareScreenDesiredLerpVal, deltaTime * lerpToValue);
	}
	
	void OnEnable()
	{
		//hook into tracking results EX
		TECARGameTrackableEventHandler.OnTrackingFoundEx += OnTrackingFound;
		//hook into tracking lost event
		TECARGameTrackableEventHandler.OnTrackingLostEx += OnTrackingLost;	
	}
	
	void OnDisable()
	{
		//hook into tracking results
		TECARGameTrackableEventHandler.OnTrackingFoundEx -= OnTrackingFound;
		//hook into tracking lost event
		TECARGameTrackableEventHandler.OnTrackingLostEx -= OnTrackingLost;
	}
	
	void OnDestroy()
	{
		//hook into tracking results
		TECARGameTrackableEventHandler.OnTrackingFoundEx -= OnTrackingFound;
		//hook into tracking lost event
		TECARGameTrackableEventHandler.OnTrackingLostEx -= OnTrackingLost;
	}
	
	// Called when the trackable has been found.
	void OnTrackingFound(string name)
	{
		//turn off scene quitter
		if(quitter != null)
		{
			quitter.enabled = false;
		}
		
		//if this marker's game module has not been setup yet, start coroutine
		if(CurrentARGAme != null && CurrentARGAme.gameMarker == name)
		{
			CheckGame(CurrentARGAme);
		}
		
		isTracking = true;
	}
	
	void InvokedInitMessage()
	{ 
		// relvant ones on
		foreach(ImageTargetBehaviour marker in _Markers)
		{
			marker.enabled = true;	
		}
		
		//check for other markers
		if(CheckGameMarkerExists(markerName))
		{	
		}
	}
	
	void CheckGame(TECARGame game)
	{
		//initialise the game
		if(InitialiseGame(game))
		{
		}
	}
	
	// Called when the trackable has been lost
	void OnTrackingLost(string name)
	{
		//another marker's game is not the one lost
		if(CurrentARGAme != null && CurrentARGAme.gameMarker != name)
		{
			return;
		}
		
		isTracking = false;

		//turn on scene quitter
		if(quitter != null)
		{
			quitter.enabled = true;
		}
		
		Debug.Log("TURNING OFF: " + name);
		
		//if theres a current AR game running, let it know its been disabled
		if(CurrentARGAme != null)
		{
			CurrentARGAme.Pause();
		}
		
		isShareScreenActive = false;
	}
		
	public void FindNewGames()
	{
		TECARGame[] arGames = FindObjectsOfType(typeof(TECARGame)) as TECARGame[];
		// add to list
		AvailableARGAmes.Clear();
		
		foreach(TECARGame game in arGames)
		{
			AvailableARGAmes.Add(game);
		}
	}
	
	public bool InitialiseGame(TECARGame game)
	{
		//make sure camera is active for working with anms
		sceneARCamera.enabled = false;
		
		sceneARCamera.enabled = true;
		
		//check if the current game is not the current active, 
		//if its the same, just call run again
		if(CurrentARGAme != game)
		{
			
			//if theres already an existing module, set it false if this is a different one
			if(CurrentARGAme != null)
			{
				//invoke event saying the game has been turned off
				//subscribing scripts are: TotalScoreGUI and CharacterDisplayer
				if(OnGameDestroyed != null)
				{
					OnGameDestroyed(CurrentARGAme.gameMarker);
				}
				CurrentARGAme.End();
				CurrentARGAme.gameObject.SetActive(false);
			}
			
			// the current game will be set to what the previou s was
			PreviousARGame = CurrentARGAme;

			// we can now assign the current one to the correct game (which is most liekly null)
			// also store as game in previous, so we know about
			CurrentARGAme = game;
			
			//create this new module
			CurrentARGAme.Create();
			
			Debug.LogWarning("Game: " + CurrentARGAme.gameName + " is getting set to previous,  and new game is " + game.gameName);
			return true;
		}
		else
		{
			Debug.LogWarning("Resuming game");
			
			CurrentARGAme.Resume();
			return true;
		}
	}
	
	public bool CheckGameMarkerExists (string markerName)
	{
		//search in our list for this marker
		foreach(TECARGame game in AvailableARGAmes)
		{
			//if we do find it, re-trigger this game aagin if different one
			if(game.gameMarker == markerName)
			{
				//trigger the object
				return true;
			}
				
		}
		
		return false;
		
	}
	
	void OnGUI()
	{
		if(!isTracking)
		{
			
			
			// draw gui for instructions
			QualaRenGUI.DrawInstructionTexture(triggerTex, 3.4133333f);
			
			//get return click inut
			int clickReturn = QualaRenGUI.DrawSharedCharacterButton();
			
			//if clicked, stretch the desired ratio
			if(clickReturn == 1)
			{
				// set it to desired
				ShareScreenDesiredLerpVal = 1f;
			}
			
			// pass the lerp val to the next one
			Rect rect = QualaRenGUI.CalculateTransitionRect(ShareScreenCurrentLerpVal);
			int closeClicked = QualaRenGUI.DrawScoreSummary(rect, "BASKETBALL SHOOTOUT \t | \t" + AppSaver.LoadIntValue("zaldefenAR_", "4").ToString(),
																"PIRATE SHOOTOUT \t\t\t\t\t\t | \t" + AppSaver.LoadIntValue("zaldefenAR_", "2").ToString(),
																 "TARGET RANGE \t\t\t\t\t\t\t\t\t | \t" + AppSaver.LoadIntValue("zaldefenAR_", "5").ToString(), 
																 "WHACK-A-MOLE \t\t\t\t\t\t\t | \t" + AppSaver.LoadIntValue("zaldefenAR_", "3").ToString());
			
			//set desired one to 0
			if(closeClicked == 1)
			{
				// set it to desired
				ShareScreenDesiredLerpVal = 0f;
			}
			
		}
	}
	
	public void AddToCurrentGameScore(int scoreToAdd)
	{
		if(CurrentARGAme != null)
		{
			CurrentARGAme.AddToGameScore(scoreToAdd);
		}
	}
	
	public void DownloadAllVideos()
	{
		List<ZALDEFENVideo> videos = ZALDEFENVideo.All(string.Empty);
		
		//move through all the videos and find only the Games ones
		foreach(ZALDEFENVideo vid in videos)
		{
			if(vid.category == "QualaRen")
			{
				EEDownloadCache.DownloadUrl(vid.video_url, "mp4");
			}
			
		}
	}
}
