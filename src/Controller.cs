/*
 * Runs the penalty round as two state machines driven from Update. The game state goes from init
 * and the door animation, to waiting for a tap, to playing, then to game over and back to a new
 * round. While playing, the ball state repeats for each kick: spawn a ball, wait for it to animate
 * in, show the power bar, launch on a press, pause, then spawn again or end the round. The net and
 * the GUI report back through addPoint and the shared HasGameStarted flag.
 */
using UnityEngine;

public class Controller : MonoBehaviour {
	public GameObject ballHolder;
	public GameObject powerBarHolder;
	public GameObject marker;
	
	private Camera mainCameraRef;
	
	private bool ballReady = false;
	private int ballActiveCountdown;
	private GameObject currentBall;
	private int ballCounter = 30;
	public GameObject penaltyLine;
	
	/// <summary>
	/// gameState starts at 0, which is GS_INIT, so the first Update runs init and starts the door
	/// animation.
	/// </summary>
	const int GS_INIT = 0, GS_WAIT_FOR_START = 5, GS_PLAYING = 10, GS_GAME_OVER = 20, GS_GAME_OVER_WAIT = 30, GS_START_NEW_ROUND=40, GS_INIT_ANIMATION_WAIT=50;
	int gameState;
	
	private float timeRemaining;
	
	/// <summary>
	/// ballCounter is a frame countdown shared by every ball state that waits. It is reloaded with
	/// 30 or 45 before each wait.
	/// </summary>
	const int BS_WAIT_TO_ALLOW_NEW_BALL = 0, BS_SETUP_NEW_BALL = 10, BS_WAIT_FOR_BALL_TO_ANIMATE_IN = 15, BS_WAIT_FOR_SHOT = 20, BS_WAIT_AFTER_SHOT = 30;
	int ballState;
	
	
	public UILabel finalScoreText;
	public GameObject gameOverUI;
	public GameObject startUpUI;
	public GameObject inGameUI;
	public UILabel debugText;
	public PowerBar powerBarScript;
	
	
	
	private int createNewBallCountdown = 0;
	
	public UILabel timeText;
	
	private float timeUpdater;
	
	private int playerPoints = 0;
	
	public UILabel playerPointsText;
	
	
	public AudioClip[] kickSounds;
	public AudioClip[] goalSounds;
	public AudioClip timeUpSound;
	public AudioClip gameOverSound;
	
	/// <summary>
	/// init overwrites this from the penalty line's bounds, so 300 only applies before that.
	/// </summary>
	private float xrange = 300f;
	
	private float maxAngle = 7f;
	private float maxBallForce = 150f;
	
	private bool initialAnimationFinished = false;
	private float initialAnimationEndTime;
	
	private int playersBestScore;
	
	private bool timeOverTriggered;
	
	public AnimationSequenceManager doorAnimation;
	
	public bool HasGameStarted;
	
	public Texture2D InstructionsTex;
	public GameObject endGameConfetti;
	public GoalScoreEffect _goalScoredEffect;


	void Update () {
		loop();
	}

	void startAnimation(){
		doorAnimation.PlayAnimation("Take 001", 0.0f, false, PlayMode.StopSameLayer, QueueMode.PlayNow, 1.0f, 0.0f);
	}
	
	// Use this for initialization
	void Start () {
			Time.timeScale = 1.0f;
		
		SoundManager.PlayClip("CrowdLoop", true, 1, 0.0f);
		//SetScenePhysics
		QualaRen_PhysicsManager.SharedInstance.SetScenePhysics(new Vector3(0.0f, 0.0f, -10.0f));
	}
	
	void OnEnable(){
		SoundManager.UnPause();
	}
	void OnDisable(){
		SoundManager.PauseAll();
	}
	
	public void startGame(){
		if (initialAnimationFinished) {
			HasGameStarted = true;
			gameState = GS_START_NEW_ROUND; 
		}
	}
	
	void loop() {
		
		
		switch (gameState) {
			
			
			
		case GS_PLAYING:
			manageTime();
			manage();
			break;
		case GS_WAIT_FOR_START:
			break;
		case GS_INIT:
			init();
			// The start UI appears 1.5 seconds after the door animation begins, and startGame is
			// ignored until then.
			initialAnimationEndTime = Time.time + 1.5f;
			startAnimation();
			gameState = GS_INIT_ANIMATION_WAIT;
			break;
			
		case GS_START_NEW_ROUND:
			startNewRound();
			break;
		case GS_GAME_OVER:
			gameOver();
			gameState = GS_GAME_OVER_WAIT;
			break;
		case GS_GAME_OVER_WAIT:
			if (Input.GetMouseButtonDown(0)) {
				gameState = GS_START_NEW_ROUND;
			}
			break;
		case GS_INIT_ANIMATION_WAIT:
			if(Time.time > initialAnimationEndTime){
				initialAnimationFinished = true;
				gameState = GS_WAIT_FOR_START;
				showStartUI();
			}
			
			break;
		}
	}
	
	void gameOver() {		
		Debug.Log("GAME OVER");
		SoundManager.PlayClip("cheer4", false, 1, 0.0f);
		
		showGameOverUI();
		
		finalScoreText.text = playerPoints.ToString();
		
		storeScore(playerPoints);
	}
	
	/// <summary>
	/// Writes to PlayerPrefs only when the score beats the best loaded in init, so an equal or
	/// lower score leaves the stored value as it is.
	/// </summary>
	void storeScore(int finalScore){
		Debug.Log("score is being stored here");
		if ( finalScore > playersBestScore ){
			PlayerPrefs.SetInt("PenaltyShootout", finalScore);
			playersBestScore = finalScore;
		}
	}
	
	void showGameOverUI(){
		hideUI();
		endGameConfetti.SetActive(true);
	}
	
	void showGameUI(){
		hideUI();
		inGameUI.SetActive(true);
	}
	
	
	void showStartUI(){
		hideUI();
		HasGameStarted = false;
	}
	
	void hideUI(){
		inGameUI.SetActive(false);
		endGameConfetti.SetActive(false);
	}
	
	
	
	
	
	/// <summary>
	/// Counts the round clock down to zero and plays the whistle once per round. startNewRound
	/// clears timeOverTriggered for the next round.
	/// </summary>
	void manageTime () {
		timeRemaining -= Time.deltaTime;
		if (timeRemaining < 0.0f) {
			timeRemaining = 0.0f;
			if(!timeOverTriggered){
				SoundManager.PlayClip("whistlePitchUp", false, 1, 0.0f);
				timeOverTriggered = true;
			}
		}
		if(Time.time >= timeUpdater) {
			timeUpdater = Time.time + 0.25f;
			updateTimeDisplay();
		}
	}
	
	void updateTimeDisplay() {
	}
	
	void init () {
		createNewBallCountdown = 60;
		
		// For example, an extents.x of 0.4 gives spawn x values from -4 to 4 in ballHolder's local
		// space.
		xrange = penaltyLine.renderer.bounds.extents.x*10;
		
		powerBarHolder.SetActive(false); 
		
		endGameConfetti.SetActive(false);
		
		playersBestScore = PlayerPrefs.GetInt("PenaltyShootout");
	}
	
		
	void Awake () {
		mainCameraRef = Camera.mainCamera;
	}
	

	
	public void addPoint(int amount, Vector3 pos){
		_goalScoredEffect.showEffect();
		
		playerPoints += amount;
		
		GameObject effect = (GameObject) Instantiate(Resources.Load("GoalMessage"));
		
		// The goal message appears where the net reports the goal; its yaw varies by up to 20
		// degrees either way.
		float randomRot = Random.Range(-20f, 20f);
		
		Vector3 rot = new Vector3(0, randomRot, 0);
		
		effect.transform.position = pos;
		effect.transform.eulerAngles = rot;
		
		updatePointsDisplay();
		
		// The index only picks a numbered cheer name, which SoundManager plays by name. The length
		// of goalSounds sets how many names are used.
		int rand = Random.Range(0, goalSounds.Length);
		SoundManager.PlayClip("cheer_"+rand.ToString(), false, 1, 0.0f);
	}
	
	void updatePointsDisplay() {
	}
	
	/// <summary>
	/// Resets the score and the 30-second clock, then switches to playing. ballState is left as it
	/// is, so the kick cycle resumes where it stood.
	/// </summary>
	public void startNewRound() {
		playerPoints = 0;
		updatePointsDisplay();
		
		showGameUI();
		
		timeRemaining = 30f;
		updateTimeDisplay();
		
		timeOverTriggered=false;
		
		gameState = GS_PLAYING;
	}
	
	void launchBall() {
		BallScript script = currentBall.GetComponent<BallScript>();
		
		// Only the x of the camera-to-ball direction is kept, because y and z are replaced below.
		// With powerRatio 0.5, z = 125, y = 7 * -25 = -175, and x is multiplied by 32.5.
		Vector3 force = currentBall.transform.position - mainCameraRef.transform.position;
		
		force = Vector3.Normalize(force) * 10;
	
		float powerRatio = powerBarScript.powerBarValue;
		
		force.z = 10 * (powerRatio * 25);
		force.y = maxAngle * (powerRatio * -50);
		
		force.x *= 5 * (powerRatio * 13);
		script.launch(force);
		// Clearing currentBall leaves the launched ball to its own script while the next ball is
		// set up.
		currentBall = null;
		
		powerBarHolder.SetActive(false);
		
		int rand = Random.Range(0, kickSounds.Length);
		SoundManager.PlayClip("kick_"+rand.ToString(), false, 1, 0.0f);
		
	}
	
	void evaluateAfterShot() {
		// With time left, the next ball is set up after a short wait. Otherwise ballCounter stays
		// below 1, so this runs every frame until no Ball-tagged object remains, and then the game ends.
		if (timeRemaining > 0.0f) {
			ballCounter = 30;
			ballState = BS_WAIT_TO_ALLOW_NEW_BALL;
		} else {
			//check how many balls are left.  If there are none then game over
			GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
			if (balls.Length < 1) {
				gameState = GS_GAME_OVER;
			}
		}
	}
	
	private void manage() {
		// Counters tick once per frame, so the waits depend on frame rate: 45 frames for the ball
		// to animate in and 30 after a shot.
		switch (ballState) {	
		
		case BS_WAIT_TO_ALLOW_NEW_BALL:
			ballCounter--;
			if (ballCounter < 1) {
				ballState = BS_SETUP_NEW_BALL;
			}

			break;
		case BS_SETUP_NEW_BALL:
			//load up a new ball
				getANewBall();
				ballCounter = 45;
				ballState = BS_WAIT_FOR_BALL_TO_ANIMATE_IN;
			break;
			
			case BS_WAIT_FOR_BALL_TO_ANIMATE_IN:
			ballCounter--;
			if (ballCounter < 1) {
				//turn on the power bar
				powerBarScript.RandomisePower();
				powerBarHolder.SetActive(true); // start the power bar display
				ballState = BS_WAIT_FOR_SHOT;
			}
			break;
		case BS_WAIT_FOR_SHOT:
			// Only a new press kicks, so a held press fires one kick.
			if (Input.GetMouseButtonDown(0)) {
				Debug.Log("launch ball");
				launchBall();
				ballCounter = 30;
				ballState = BS_WAIT_AFTER_SHOT;
			}
			break;
		case BS_WAIT_AFTER_SHOT:
			ballCounter--;
			if (ballCounter < 1) {
				evaluateAfterShot();
			}
			break;
		}
	}
	
	void getANewBall(){
		// Spawns nothing once time is up.
		if(timeRemaining > 0.0f)
		{
			Debug.Log("GET A NEW BALL");
			currentBall = (GameObject)GameObject.Instantiate(Resources.Load("Ball"));
			currentBall.transform.parent = ballHolder.transform;
			Vector3 pos = new Vector3();
			pos.x = Random.Range(-xrange, xrange);
			// Sets the ball 0.31 above the penalty line's local height, at the line's depth.
			pos.y = penaltyLine.transform.localPosition.y + 0.31f;
			pos.z = penaltyLine.transform.localPosition.z;
			currentBall.transform.localPosition = pos;
		}
	}
	
	public void OnGUI () {
		
		if(!HasGameStarted){
			// Before the first round, any click starts it directly and skips startGame.
			// HasGameStarted then stays true, so later rounds restart through the game-over tap in
			// loop.
			if (Input.GetMouseButtonDown(0)) {
				gameState = GS_START_NEW_ROUND;
				HasGameStarted = true;
			}
			
			QualaRenGUI.DrawInstructionTexture(InstructionsTex, 3.4133334f);
		} else {
			
			// f0 shows the time rounded to whole seconds.
			QualaRenGUI.DrawTimer(timeRemaining.ToString("f0"));
			QualaRenGUI.DrawScoreBoard(playerPoints.ToString()+"pts");
			
			QualaRenGUI.DrawStandardCrosshair();
			
			if(gameState == GS_GAME_OVER_WAIT){
				//Draw GameOver UI
				QualaRenGUI.DrawGameOverDialogue();
			}
		}
		
	}
}
