/*
 * Runs a timed basketball minigame on top of TECARGame. Create plays the opening animation. A
 * coroutine then waits for it to end and for a tap past the instructions, resets the moveable
 * objects, starts a 30-second countdown and spawns a ball parented to the main camera. Each tap,
 * when no throw is in progress, pulls the ball back and forward and launches it with a physics
 * force; a point scores when both hoop checks are set. When the countdown reaches zero,
 * gameComplete shows the game-over dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZALDEFENBasketball_App : TECARGame 
{
	public GameObject basketball;
	public AnimationSequenceManager BasketballAnimation;
    public TextMesh textMesh;
	public GameObject ball;
	public BallHoopCheck BallCheck1,BallCheck2;
	//boolean for checking if the ball is thrown, this is to prevent multiple balls from being instantiated when button is clicked more than once in a row
	private bool isThrowingBall = false;
	public List<GameObject> MoveableObjects;
	/// <summary>
	/// Filled in Awake in the same order as MoveableObjects; WaitForAnimToPlay matches the two
	/// lists by index.
	/// </summary>
	public List<Vector3> MoveableObjectsStartPos;
	private bool isMovingBoard = false;
	public GameObject SpawnObject;
	
	public float moveInterval = 5.0f;
	private bool moveLeft;
	public GameObject leftExtent,rightExtent;
	private bool didFinishOpening;
	public float currentClipTime;
	
	public ParticleSystem feedbackParticle;
	
	
	public void Awake()
	{
		SpawnObject  = GameObject.Find("BasketballSpawnPos");
		// Replaces any inspector values with the positions held at Awake.
		MoveableObjectsStartPos = new List<Vector3>();
		foreach(GameObject obj in MoveableObjects)
		{
			MoveableObjectsStartPos.Add(obj.transform.position);
		}
	}
	

	
	private void OnDisable(){Pause();}
	
	/// <summary>
	/// Re-enabling while isThrowingBall is still set runs ThrowBall again from its start.
	/// </summary>
	private void OnEnable(){Resume();if(isThrowingBall){StartCoroutine(ThrowBall());}}

	public override void Start () 
	{
		base.Start();
    }
	
	public void Update()
	{
		
		// Input is ignored until the instruction overlay has been tapped past.
		if (!isDoneInput)
			return;
        // Clicked to throw ball
		if(!gameComplete )
		{
			// isThrowingBall blocks further throws until NewBall clears it after the thrown ball
			// is destroyed.
			if(Input.GetMouseButtonDown(0) && !isThrowingBall)
			{
				StartCoroutine(ThrowBall());
			}
			
			RaycastHit hit = Raycaster.Raycast(new Vector2(Screen.width/2,Screen.height/2), Camera.main);

			// Both flags are cleared at each throw and again on scoring, so one pass through the
			// hoop scores once.
			if(BallCheck1.didHit && BallCheck2.didHit)
			{
				Debug.Log("Both Checkpoints Hit, SCORE!");
				OnBallScored();
			}	
		}
	}
	
	
	public override void Create ()
	{
		base.Create();
		QualaRen_PhysicsManager.SharedInstance.SetScenePhysics(new Vector3(0.0f,-9.81f,0.0f));
		
		if(ball!=null)
		{
			Destroy(ball.gameObject);
		}
		Time.timeScale = 1;
        isDoneInput = false;
		BasketballAnimation.Reset();
		didFinishOpening = false;
		BasketballAnimation.Reset();
		
		BasketballAnimation.PlayAnimation("opening",0,false,PlayMode.StopAll,QueueMode.PlayNow,1.5f);
		StopAllCoroutines();
		// Stops any earlier setup or countdown coroutine before the new run's setup starts.
		StartCoroutine(WaitForAnimToPlay("circle"));

	}
	
	
	public override void End ()
	{
		base.End();
		StopAllCoroutines();
		if(ball!=null)
		{
			Destroy(ball.gameObject);
		}
		isThrowingBall = false;
		isMovingBoard = false;
	}
	
	
	public override void Pause ()
	{
		base.Pause();
		if(ball!=null)
		{
			ball.renderer.enabled = false;
			ball.SetActiveRecursively(false);
		}
		// Time is slowed to 0.0001 rather than stopped; Resume sets it back to 1.
		Time.timeScale =0.0001f;
	}
	
	
	public override void Resume ()
	{
		base.Resume();
		// After a finished game, Resume restarts through Create and returns before touching the
		// ball; it also restarts when the instructions were never dismissed.
		if(gameComplete)
		{
        	Create();
        	return;
		}
		else if(!isDoneInput)
		{
        	Create();
		}
        Time.timeScale =1;
		if(ball!=null)
		{
			ball.renderer.enabled = true;
			ball.SetActiveRecursively(true);
		}
	}
	
	
	public IEnumerator WaitForPlayerAcceptOverlay()
	{
		while(isDoneInput == false)
		{
			if (isActive && Input.GetMouseButtonDown(0))
				isDoneInput = true;
			
			// Yields once per frame until a tap arrives while isActive is set.
			yield return false;	
		}

		yield return true;
	}
	
	private IEnumerator EmitParticle(ParticleSystem part)
	{
		if(feedbackParticle!=null)
		{
			feedbackParticle.enableEmission = true;
			
		}
		// Emission stays on for five scaled seconds, so it nearly stalls while paused.
		yield return new WaitForSeconds(5.0f);
		if(feedbackParticle!=null)				
			feedbackParticle.enableEmission = false;

				yield return false;				
		
	}
	
	
	private IEnumerator WaitForAnimToPlay(string name)
	{
		// Waits for the opening animation that Create started.
		while(BasketballAnimation.IsPlaying() == true)
		{
			
			yield return false;
		}
		
		yield return StartCoroutine(WaitForPlayerAcceptOverlay());
		//move the moveable objects back to their start positions
		int i =0;
		foreach(GameObject obj in MoveableObjects)
		{
			// Restores each object from the start position with the same index, so both lists must
			// keep the same length and order.
			obj.transform.position = MoveableObjectsStartPos[i];
			i++;
		}

		BasketballAnimation.PlayAnimation(name,0,false,PlayMode.StopAll,QueueMode.PlayNow,1.5f);
		
		didFinishOpening = true;
		gameScore =0;
		
		isThrowingBall = false;
		isMovingBoard = false;
		isActive = true;
        // Sets up a 30-second round, counted down by Timer.
        gameTime = 30;
        textMesh.text = gameTime.ToString("f0");
		StartCoroutine(Timer());
		if(ball!=null)
		{
			Destroy(ball.gameObject);
		}
		BasketballAnimation.PlayAnimation("Circle",0,false,PlayMode.StopAll,QueueMode.PlayNow,1.0f);
		ball = Instantiate(basketball,SpawnObject.transform.position,SpawnObject.transform.rotation) as GameObject;
		// Parenting to the camera keeps the ball in view until ThrowBasketball detaches it.
		ball.transform.parent = Camera.main.transform;

		yield return true;
	}
	
	private IEnumerator MoveToPosition(GameObject obj, Vector3 pos,float speed)
	{
		float startTime = Time.realtimeSinceStartup;
	    float dist = Vector3.Distance(obj.transform.position, pos);
		// The lerp factor grows with real time since the start, so with speed 1 the object reaches
		// pos after one second even while paused. dist is measured before each move, so the loop
		// runs one frame after arriving.
		while(dist >= 0.05f)
		{
			dist = Vector3.Distance(obj.transform.position, pos);
			obj.transform.position = Vector3.Lerp(obj.transform.position,pos,(Time.realtimeSinceStartup-startTime) * speed);
			yield return false;			
		}
	}
	
	
	private IEnumerator Timer()
	{
		
		while(gameTime >0)
		{
			// WaitForSeconds uses scaled time, so the countdown nearly stops while Pause holds
			// timeScale at 0.0001.
			yield return new WaitForSeconds(1);
			if(textMesh != null)
			{
				SoundManager.PlayClip("affirm",false, 0.5f);
				gameTime--;
                textMesh.text = gameTime.ToString("f0");
			}
			
			yield return false;
		}
		// Reaching zero ends play; Update stops handling throws and OnGUI shows the game-over
		// dialogue.
		gameComplete = true;
		yield return true;
	}
	
	
	private void ThrowBasketball()
	{
		BallCheck1.ResetCheck();
		BallCheck2.ResetCheck();
		if(ball!=null)
		{
			// Adds a Rigidbody if the ball has none, so the force below has a body to act on.
			if(ball.rigidbody == null)
			{
				ball.AddComponent(typeof(Rigidbody));
			}
			ball.transform.position = SpawnObject.transform.position;
			// Pushes along camera forward raised by 0.5 and scaled by 200; looking level along
			// (0,0,1) gives a force of (0,100,200).
			ball.rigidbody.AddForce((Camera.main.transform.forward +new Vector3(0,0.5f,0)) * 1.0f * 200.0f); 
			// Moving the ball to this object's parent stops it following the camera in flight.
			ball.transform.parent = this.transform.parent;
			ball.GetComponent<BasketballBall>().bThrown = true;
		}
	}
	
	
	public IEnumerator ThrowBall()
	{
		SoundManager.PlayClip("Whoosh",false,0.5f,0);
		isThrowingBall = true;
		// Pulls the ball back one unit along its forward axis, returns it, then throws.
		yield return StartCoroutine(MoveToPosition(ball,ball.transform.position - (ball.transform.forward*1.0f),1.0f));
		yield return StartCoroutine(MoveToPosition(ball,ball.transform.position + (ball.transform.forward*1.0f),1.0f));

		ThrowBasketball();		
	}
	
	
	public void NewBall()
	{
		// The old reference is dropped without destroying it, since BasketballBall destroys its
		// own object right after this call.
		ball = null;
		if(ball == null)
		{
			ball = Instantiate(basketball,SpawnObject.transform.position,SpawnObject.transform.rotation) as GameObject;
			ball.transform.parent = Camera.main.transform;
		}
		// Clearing the flag lets the next tap throw the new ball.
		isThrowingBall = false;
	}
	
	private void OnBallScored()
	{
		if(feedbackParticle)
			StartCoroutine(EmitParticle(feedbackParticle));
		AddToGameScore(1);
		SoundManager.PlayClip("swish",false,0.5f,0);
		SoundManager.PlayClip("crowdcheer",false,0.5f,0);
		// Clears the flags so the same pass does not score again on the next frame.
		BallCheck1.ResetCheck();
		BallCheck2.ResetCheck();
		Debug.Log("Ball Checking Reset");
	}
	
	
	private void OnGUI()
	{
	    GUI.skin = skin;
		if (isActive)
		{
	        if (isDoneInput)
	        {
	            if (!gameComplete)
	            {
	                QualaRenGUI.DrawScoreBoard(gameScore.ToString() + "pts");
					QualaRenGUI.DrawStandardCrosshair();
	            }
	            else
	                if (QualaRenGUI.DrawGameOverDialogue() == 1)
	                {
	                    Create();
	                }
	        }
	        else
	        {
	            // Shows the instructions until the tap that sets isDoneInput.
	            QualaRenGUI.DrawInstructionTexture(instructionsTex, 3.4133334f);
	        }
		}
	}
}
