/*
 * Runs the pirate game module. Create resets the ships and the unfold animation, then a coroutine
 * waits for a click on the instructions before it starts the ships animation, the timer and the
 * sounds, and enables the cannon. Update fires the cannon on each click, spaced by
 * timeAllowedBetweenBallThrow, and sets gameComplete once no PirateShip in the scene is left
 * unsunk. PirateShip.SinkShip calls OnShipHit to score the hit. Pause and Resume freeze time and
 * hide the cannon, and OnEnable and OnDisable route to them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ZALDEFENPirateShootout_App : TECARGame
{

	//our cannon
	public PirateCannon mCannon;
	
	//ship prefab
	public GameObject ship;
	
	// our list of ships
	public List<PirateShip> gameShips;
	
	public float currentClipTime = 0;
	
	public AnimationSequenceManager ShipsAnim;
	public AnimationSequenceManager UnfoldAnim;
	bool hasUnfolded;
	float timerForThrow = 0;
	public float timeAllowedBetweenBallThrow = 1;
	public float currentClipTimeUnfold;
	
	public IEnumerator WaitForPlayerAcceptOverlay()
	{


		// Update and OnGUI show instructions and block firing until this sets isDoneInput.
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
	
	IEnumerator WaitForAnimFinish()
	{

		// as long as the anim is playing
		while(ShipsAnim.IsPlaying())
		{
			// dont do anything
			yield return false;
		}
		
		// once finished, say we are done
		currentClipTime = 0;
		
		ShipsAnim.PlayAnimation("Take 001", 0f, false, PlayMode.StopAll, QueueMode.PlayNow);
		
		yield return false;
	}
	
	IEnumerator WaitForAnimToPlay(string name)
	{
		// The 1.5 s delay applies only when the board has not already unfolded since the last End.
		if(!hasUnfolded)
		{
			yield return new WaitForSeconds(1.5f);
		}
		yield return StartCoroutine(WaitForPlayerAcceptOverlay());
		// Runs alongside this coroutine and stops once gameComplete is set.
		StartCoroutine(Timer());
		
		ShipsAnim.PlayAnimation("Take 001", 0f, false, PlayMode.StopAll, QueueMode.PlayNow);
		
		gameComplete = false;
		
		// Values 6 to 9 out of 0 to 9 give daveyjones 4 times in 10.
		int rand = Random.Range(0, 10);
		if(rand > 5)
		{
			SoundManager.PlayClip("daveyjones", false, .55f);
		}
		else
		{
			SoundManager.PlayClip("kraken", false, .55f);
		}
		
		
		SoundManager.PlayClip("sailer", true, .5f);
		
		mCannon.gameObject.SetActiveRecursively(true);
		hasUnfolded = true;
		
		yield return true;
	}

	public override void Create()
	{
		base.Create();
		
		QualaRen_PhysicsManager.SharedInstance.SetScenePhysics(new Vector3(0, -9.81f, 0));
		
		gameScore = 0;
		
		// Cancels any earlier WaitForAnimToPlay or Timer so a restart does not run two of them.
		StopAllCoroutines();
		
		
		gameComplete = false;
		
		// if we havent unfolded the anim, reset it
		if(!hasUnfolded)
		{
			UnfoldAnim.Reset();
		}
		else
		{
			// An already unfolded board jumps to the end of the animation instead of replaying it.
			UnfoldAnim.MoveToLastFrame("Take 001");
		}
		
		if(!hasUnfolded)
		{
			UnfoldAnim.PlayAnimation("Take 001", 0f, false, PlayMode.StopAll, QueueMode.PlayNow);
	
		}
		
		// reset all ships
		PirateShip[] shipParentObjs = FindObjectsOfType(typeof(PirateShip)) as PirateShip[];
		
		// The same array is used below to rebuild gameShips.
		foreach(PirateShip shipObj in shipParentObjs)
		{
			shipObj.ResetShip();
		}

		
		StartCoroutine(WaitForAnimToPlay(string.Empty));
		
		
		// add ships to all our lists
		gameShips.Clear();
		foreach(PirateShip shipObj in shipParentObjs)
		{
			gameShips.Add(shipObj);
		}
	}
	
	public override void End()
	{
		base.End();
		
		gameScore = 0;
		
		currentClipTimeUnfold = 0;
		currentClipTime = 0;
		
		gameComplete = true;
		
		SoundManager.PauseAll();
		
		
		PirateShip[] shipParentObjs = FindObjectsOfType(typeof(PirateShip)) as PirateShip[];
		
		foreach(PirateShip shipObj in shipParentObjs)
		{
			shipObj.ResetShip();
		}
		
		hasUnfolded = false;
		
		if(mCannon)
		{
			mCannon.gameObject.SetActiveRecursively(false);
		}
		
		
	}
	
	public override void Pause()
	{
		base.Pause();
		
		
		// WaitForSeconds uses scaled time, so Timer is effectively frozen, while ship motion
		// driven by real time carries on.
		Time.timeScale = .000001f;
		
		if(mCannon != null)
		{
			mCannon.gameObject.SetActive(false);
		}
		
	}
	
	public override void Resume()
	{
		base.Resume();
		
		
		Time.timeScale = 1;
		
		
		if(gameComplete)
		{
			// The new round's WaitForAnimToPlay enables the cannon after input, so the early
			// return skips that step here.
			Create();
			return;
		}
		else if(!isDoneInput)
		{
			Create();
		}
		
		if(mCannon)
		{
			mCannon.gameObject.SetActive(true);
		}
		
		SoundManager.PlayClip("sailer", true, .5f);
		
	}
	
	void OnEnable()
	{
		Resume();
	}
	
	void OnDisable()
	{
		Pause();
	}
	
	public override void Start ()
	{
		base.Start();
		
		//load cannon and set it id its not already loaded
		if(mCannon == null)
		{
			// Loaded and parented under the PirateCannonSpawner object, then kept hidden until a
			// round starts.
			GameObject cannonPrefab = Resources.Load("Apps/QualaRen/Modules/Pirate Cannon") as GameObject;
			
			//instantiate cannon etc
			GameObject cannonObj = Instantiate(cannonPrefab, GameObject.Find("PirateCannonSpawner").transform.position, GameObject.Find("PirateCannonSpawner").transform.rotation) as GameObject;
			
			
			cannonObj.transform.parent = GameObject.Find("PirateCannonSpawner").transform;
			
			mCannon = cannonObj.GetComponent<PirateCannon>();
			
			mCannon.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void Update()
	{
		
		// No firing until the instruction overlay is accepted.
		if(!isDoneInput)
		{
			return;
		}
		// check if were activd and running there
		if(isActive)
		{
			
			// if we have waited the designated time, then allow it fire ball
			if(timerForThrow > timeAllowedBetweenBallThrow)
			{
				// if user input, then fire
				if(!gameComplete && Input.GetMouseButtonDown(0))
				{
					mCannon.Fire();
					timerForThrow = 0;
				}
			}
			else
			{
				// The timer grows only while below the limit. With the default of 1, a shot needs
				// more than 1 s since the last one.
				timerForThrow +=1 * Time.deltaTime;
			}
			
			// Counted every frame, so the round ends on the frame the last ship is marked sunk.
			if(GetShipsLeft() == 0)
			{
				gameComplete = true;
			}
		}

	}
	
	public int GetShipsLeft()
	{
		int shipsLeft = 0;
		PirateShip[] PirateShipsArray = FindObjectsOfType(typeof(PirateShip)) as PirateShip[];
		
		// For example, 5 ships with 3 sunk gives 2.
		shipsLeft = PirateShipsArray.Length;
		foreach(PirateShip shipObj in PirateShipsArray)
		{
			if(shipObj.isShipSunk)
			{
				shipsLeft--;
			}
		}
		
		return shipsLeft;
	}
	
	IEnumerator Timer()
	{
		gameTime = 0;
		while(!gameComplete)
		{
			yield return new WaitForSeconds(1f);
			SoundManager.PlayClip("affirm",false, .5f);
			gameTime ++;
			yield return false;
		}
		yield return true;
	}
	
	public void OnShipHit(PirateShip shipHit)
	{
		gameScore ++;	
		// The ship's OnShipHit reparenting is undone by PirateShip.ResetShip. Toggling the active
		// state stops the ship's coroutines.
		shipHit.transform.parent = transform;
		
		shipHit.gameObject.SetActive(false);
		shipHit.gameObject.SetActive(true);
		
		// Restarts the ships animation from its current normalized time.
		ShipsAnim.PlayAnimation("Take 001", ShipsAnim.GetNormalizedTime("Take 001"), false, PlayMode.StopAll, QueueMode.PlayNow);
		

	}

	void OnGUI()
	{
		if(isActive)
		{
			if(isDoneInput)
			{
				//if the game has ended, draw restart dialogue
				if(!gameComplete)
				{
										//draw scorebard
					QualaRenGUI.DrawTimer(gameTime.ToString("f0"));
					QualaRenGUI.DrawScoreBoard(gameScore.ToString() + "pts");
					
					//draw crosshair
					//needs to be last so it appears on TOP
					QualaRenGUI.DrawStandardCrosshair();
				}
				else
				{
					// A return value of 1 means restart, which runs Create.
					int returnVal = QualaRenGUI.DrawGameOverDialogue();
					
					if(returnVal == 1)
					{
						
						Create();
					}
				}
			}
			else
			{
				// Shown until the click that sets isDoneInput.
				QualaRenGUI.DrawInstructionTexture(instructionsTex, 3.4133333f);
			}
			
		}
	}

}
