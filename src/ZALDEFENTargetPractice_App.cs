/*
 * Runs a timed baseball-throwing round. Create plays the intro clip and starts WaitForAnimToPlay,
 * which waits for a click on the instruction overlay, then resets the score, clock and targets and
 * starts Timer. Update throws a ball on click, with a cooldown. OnGUI draws the overlay, the HUD
 * or the game-over dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ZALDEFENTargetPractice_App:TECARGame
{	
	public GameObject baseBall;
	public float TimeUntilGameEnds;
	public Animation anim;
	
	public float timeAllowedBetweenBallThrow = .6f;
	bool hasPlayedAnim;
	
	private bool hasPlayedAnimation;
	private float timerForThrow;
	public bool hasPlayedUnfold;
	
	public AnimationSequenceManager GameAnim;
	
	private void OnEnable()
	{
		Resume();
	}
	
	private void OnDisable()
	{
		Pause();
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!isDoneInput)
		{
			return;
		}
		
		// The cooldown timer stops adding once it passes timeAllowedBetweenBallThrow. A click then
		// throws at most once per 0.6 s by default and resets it to zero.
		if(timerForThrow > timeAllowedBetweenBallThrow)
		{	
			if(!gameComplete)
			{
				if(Input.GetMouseButtonDown(0))
				{
					SoundManager.PlayClip("Whoosh2",false,0.6f,0);
					ThrowBaseball();
					timerForThrow = 0;
				}
			}
		}
		else
		{
			timerForThrow += 1 * Time.deltaTime;	
		}
	}
	
	public IEnumerator WaitForPlayerAcceptOverlay()
	{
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
		if(!hasPlayedUnfold)
		{
			// This wait only comes before the first unfold. It counts scaled time, so it stalls
			// while Pause leaves timeScale near zero.
			yield return new WaitForSeconds(1.5f);
		}
		yield return StartCoroutine(WaitForPlayerAcceptOverlay());
		
		Time.timeScale = 1;
		hasPlayedUnfold = true;
		gameScore = 0;
		gameTime = TimeUntilGameEnds;
		// Stops any Timer left from an earlier round, so only the new one counts down.
		StopAllCoroutines();
		StartCoroutine(Timer());
		
		// Init Targets
		RangeTarget[] targets = FindObjectsOfType(typeof(RangeTarget)) as RangeTarget[];
		foreach(RangeTarget rt in targets)
		{
			rt.ResetTarget();
		}
		
		yield return true;
	}
	
	IEnumerator Timer()
	{
		while(gameTime > 0)
		{
			// Each pass waits one scaled second, so gameTime drops by one per second. For example,
			// 30 ends the round after 30 ticks.
			yield return new WaitForSeconds(1);
			SoundManager.PlayClip("affirm",false,.5f,0.0f);
			gameTime--;
			yield return false;
		}
		
		gameComplete = true;
		yield return true;
	}
	
	
	private void ThrowBaseball()
	{
		GameObject newBaseBall = Instantiate(baseBall, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
		newBaseBall.transform.parent = transform.parent;
		// Gives a single push of 850 along the camera's forward direction at spawn.
		newBaseBall.rigidbody.AddForce(newBaseBall.transform.forward * 1.0f * 850);
	}
	
	public override void Create()
	{
		base.Create();
		QualaRen_PhysicsManager.SharedInstance.SetScenePhysics(new Vector3(0,-9.81f,0));
		
		// Both branches play the same clip with a different second argument. End clears
		// hasPlayedUnfold, so the next session takes the first branch.
		if(!hasPlayedUnfold)
		{
			GameAnim.Reset();
			GameAnim.PlayAnimation("Take 001",0,false,PlayMode.StopSameLayer,QueueMode.PlayNow,1,0);
		}
		else
		{
			GameAnim.Reset();
			GameAnim.PlayAnimation("Take 001",0.15f,false,PlayMode.StopSameLayer,QueueMode.PlayNow,1,0);	
		}
		
		SoundManager.PlayClip("circus",true,.2f,0);
		StartCoroutine(WaitForAnimToPlay("Take 001"));
	}
	
	public override void End()
	{
		base.End();
		hasPlayedUnfold = false;
		SoundManager.PauseAll();
		hasPlayedAnimation = false;
		
		
	}
	
	public override void Pause()
	{
		base.Pause();
		
		// Destroy all existing baseballs
		RangeBaseball[] moles = FindObjectsOfType(typeof(RangeBaseball)) as RangeBaseball[];
		foreach(RangeBaseball mole in moles)
		{
			Destroy(mole.gameObject);	
		}
		
		// A tiny but non-zero timeScale nearly freezes scaled waits and physics.
		Time.timeScale = 0.0001f;
	}
	
	public override void Resume()
	{
		base.Resume();

		// Destroy all existing baseballs
		RangeBaseball[] moles = FindObjectsOfType(typeof(RangeBaseball)) as RangeBaseball[];
		foreach(RangeBaseball mole in moles)
		{
			Destroy(mole.gameObject);	
		}
		
		// A finished round restarts and returns early. A round still on its overlay also restarts,
		// but then falls through to set timeScale back to 1.
		if(gameComplete)
		{
			Create();
			return;
		}
		else if(!isDoneInput)
		{
			Create();
		}
		
		SoundManager.PlayClip("circus",true,.2f,0);

		Time.timeScale = 1;
	}
	
	void OnGUI()
	{
		
		GUI.skin = skin;
		
		if(!isActive)
		{
			return;
		}
			
		// Success Dialogue
		if(!isDoneInput)
		{
			QualaRenGUI.DrawInstructionTexture(instructionsTex,4096.0f / 1200);
		}
		else
		{
			if(!gameComplete)
			{		
				QualaRenGUI.DrawTimer(gameTime.ToString("f0"));
				QualaRenGUI.DrawScoreBoard(gameScore.ToString() + "pts");
				
				QualaRenGUI.DrawStandardCrosshair();
			}
			else
			{
				int result = QualaRenGUI.DrawGameOverDialogue();
				// A result of 1 from the dialogue starts a new round through Create.
				if(result == 1)
				{
					Create();
				}
			}
		}
	}
}
