/*
 * Runs a whack-a-mole round on top of TECARGame. Create resets the base state and starts a
 * coroutine that waits for a tap on the instructions, then resets the countdown and score; Update
 * does nothing until that tap. Each frame the countdown drops and a tap raycasts and drops a
 * hammer. Every free spawn point gets a mole, and moles live shorter once half the time is gone.
 * Enabling the object resumes the round and disabling it pauses it. OnGUI shows the instructions,
 * then the timer and score, then the game-over dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZALDEFENWhackAMole_App : TECARGame {
	
	// Variables
	public GameObject hammer;
	public GameObject mole;
	public List<ZALDEFENMoleSpawn> spawnList;
	public float DifficultySpeedMin = 2f;
	public float DifficultySpeedMax = 5f;
	public float timeTillGameOver;
	public float Timer;

	public IEnumerator WaitForPlayerAcceptOverlay()
	{
		// isActive is false while paused, so a tap then doesn't dismiss the instructions.
		while(!isDoneInput)
		{
			if(isActive && Input.GetMouseButtonDown(0))
			{
				isDoneInput = true;
			}
			yield return false;
		}
		yield return true;
	}
	
	IEnumerator WaitForAnimToPlay(string name)
	{
		yield return StartCoroutine(WaitForPlayerAcceptOverlay());
		
		
		Timer = timeTillGameOver;
		gameScore = 0;
		gameComplete = false;
		DifficultySpeedMin = 2f;
		DifficultySpeedMax = 5f;

		yield return true;
	}
	
	public override void Create ()
	{
		base.Create ();
		
		StartCoroutine(WaitForAnimToPlay(string.Empty));
	}
	
	void OnEnable()
	{
		Resume();
		
	}
	
	void OnDisable()
	{
		// Deactivating the object nearly stops time and saves the score through the base Pause.
		Pause();
		
	}
	
	
	public override void Start ()
	{
		base.Start ();
		
		Timer = timeTillGameOver;
	}
	
	

	
	// Update is called once per frame
	void Update () 
	{
		
		if(!isDoneInput)
			return;
		
		if(!gameComplete)
		{
			if(Timer > 0)
			{
				Timer -= 1f * Time.deltaTime;
				// With timeTillGameOver at 60, moles spawned after the timer falls below 30 live 1
				// to 3 seconds instead of 2 to 5.
				if(Timer < timeTillGameOver/2)
				{
					DifficultySpeedMin = 1f;
					DifficultySpeedMax = 3f;
				}
					
				
				
				// Input on mouse click:
				if(Input.GetMouseButtonDown(0))
				{
					RaycastHit temp = Raycaster.Raycast(new Vector2(Input.mousePosition.x , Input.mousePosition.y),Camera.main);
					// play whoosh SOund
					SoundManager.PlayClip( "Whoosh2" , false , .6f , 0);
					// If this is not empty, run the hit animation
					if(temp.transform != null && !temp.transform.name.Contains("polySurface"))
					{
						SmashHammer(temp.point);
						SoundManager.PlayClip("whack" , false , .6f , 0);
					}
				
				}
				
				// Pick random spawn point
				// If it is open spawn it
				PickRandomSpotToCreateMole();
			}
			else
			{
				gameComplete = true;
			}
		}
	}
	public override void End ()
	{
		
		base.End ();
		// The reset comes after base.End has saved the best score; the other way round a zero
		// would be compared instead.
		gameScore = 0;
	}
	
	public override void Pause ()
	{
		base.Pause ();
		
		Time.timeScale = .0001f;
	}
	
	public override void Resume ()
	{
		base.Resume ();
		
		// A finished round, or one still showing the instructions, restarts through Create, which
		// also sets the time scale back to 1.
		if(gameComplete)
		{
			Create();
			return;
		}
		if(!isDoneInput)
			Create();
		
		
		Time.timeScale = 1f;
	}
	
	void SmashHammer(Vector3 pos)
	{
		Vector3 cameraEuler = Quaternion.LookRotation(Camera.main.transform.forward).eulerAngles;
		Vector3 direction = Camera.main.transform.position - pos;
		
		GameObject instance = Instantiate(hammer , pos , Quaternion.Euler(new Vector3(0,90,0))) as GameObject;
		instance.transform.parent = transform;
		
	}
	
	void PickRandomSpotToCreateMole()
	{
		// Spawns a mole at every free point in list order, so each point refills in the first
		// frame after its release.
		foreach(ZALDEFENMoleSpawn temp in spawnList)
		{
			if(!temp.isOccupied)
			{
				temp.isOccupied = true;
				SpawnMole(temp);
			}
		}
	}
	
	
	void SpawnMole(ZALDEFENMoleSpawn spawnPoint)
	{
		 GameObject spawnedMole = Instantiate(mole , spawnPoint.transform.position , spawnPoint.transform.rotation) as GameObject;		
		ZALDEFENMole tempMole = spawnedMole.GetComponent<ZALDEFENMole>();
		tempMole.transform.parent = spawnPoint.transform;
		tempMole.transform.localPosition = new Vector3(.09f , -.06f , -.04f);
		tempMole.spawnPointLocated = spawnPoint;
		
		// Copied before the mole's Start runs, so the current difficulty sets that mole's
		// lifetime.
		tempMole.RndMinLife = DifficultySpeedMin;
		tempMole.RndMaxLife = DifficultySpeedMax;
		
	}
	

	
	
	void OnGUI()
	{
		
		GUI.skin = skin;
		
		if(isActive)
		{	
			if(isDoneInput)
			{
				if(!gameComplete)
				{
					QualaRenGUI.DrawTimer(Timer.ToString("f0"));
					QualaRenGUI.DrawScoreBoard(gameScore.ToString()+"pts");
				}
				else
				{
					// A return of 1 restarts the round; any other value leaves the dialogue on
					// screen for the next frame.
					int returnID = QualaRenGUI.DrawGameOverDialogue();
					if(returnID == 1)
					{
						Create();
					}
				}
			}
			else
			{
				QualaRenGUI.DrawInstructionTexture(instructionsTex , 3.4133334f);
			}
		}
	}

}
