/*
 * Runs a noughts-and-crosses round as a frame-by-frame state machine: Update calls loop, which
 * switches on gameState, and each step moves on by writing a new gameState. The human plays X by
 * aiming the camera's forward ray at a Tile and clicking, while O is played by the StartAIChooser
 * coroutine that swapPlayers starts. Either side marks a tile and sets GS_END_PLAYERS_TURN. After
 * that, evaluateGameFinishState copies each tile's playerIdAssigned into tileValues, checks the
 * eight lines, and either ends the game or hands the turn over. tileScripts, currentPlayersTurn
 * and counter are shared across these steps, and the board must exist, built by startAnimation or
 * startNewRound, before manage or the AI touch it.
 */
using UnityEngine;
using System.Collections;

public class TicTacToeController : MonoBehaviour {
	
	/// <summary>
	/// These values are only compared for equality, so the gaps between them carry no meaning.
	/// </summary>
	private const int GS_INIT 					= 0;
	private const int GS_WAIT_FOR_START  		= 5;
	private const int GS_PLAYING 				= 10;
	private const int GS_GAME_OVER				= 20;
	private const int GS_GAME_OVER_WAIT			= 30;
	private const int GS_START_NEW_ROUND		= 40;
	private const int GS_INIT_ANIMATION_WAIT	= 50;
	private const int GS_END_PLAYERS_TURN		= 60;
	private const int GS_END_PLAYERS_TURN_WAIT	= 70;
	private const int GS_START_PLAYERS_TURN		= 80;
	private const int GS_START_PLAYERS_TURN_WAIT= 90;
	
	private Camera mainCameraRef; 
	

	
	private int ballActiveCountdown;
	/// <summary>
	/// Starts at 0, which is GS_INIT, so the first Update builds the board and plays the drop-in
	/// animation.
	/// </summary>
	private int gameState;
	
	public UILabel finalScoreText;
	public GameObject gameOverUI;
	public GameObject startUpUI;
	public GameObject inGameUI;
	
	/// <summary>
	/// Wins for X and O; the shown code only increments them in gameOver, so they accumulate across
	/// rounds.
	/// </summary>
	private int player1Points;
	private int player2Points;
	public UILabel player1PointsText;
	public UILabel player2PointsText;
	
	public AudioClip gameOverSound;
	
	/// <summary>
	/// Becomes true half a second after the GS_INIT step; startGame refuses to begin a round until
	/// then.
	/// </summary>
	private bool initialAnimationFinished;
	private float initialAnimationEndTime;
	
	private bool timeOverTriggered;
	public GameObject tileHolder;
	
	public GameObject aimer;
	/// <summary>
	/// Set by startAnimation so that the first startNewRound reuses the freshly dropped tiles
	/// instead of destroying and respawning them; startNewRound clears it again.
	/// </summary>
	public bool AlreadyFlownDownTiles = false; 
	public Texture2D InstructionsTex;
	/// <summary>
	/// Until the first click, OnGUI shows the instruction texture, and that click jumps straight to
	/// GS_START_NEW_ROUND.
	/// </summary>
	public bool HasGameStarted = false;
	
	
	void Update(){
		loop ();
	}
	
	void OnEnable ()
	{
		// Restores normal time scale, since WaitForSeconds in the AI chooser and iTween movements
		// run on scaled time.
		Time.timeScale = 1;
		
		//if the player that is to start is player2, start the ai
		if (currentPlayersTurn == 2) {
			// Clears any earlier chooser so that only one coroutine picks an O tile for this turn.
			StopAllCoroutines ();
			StartCoroutine (StartAIChooser ());
		}
		
		// tileScripts is null until the board is first built; after that the tiles re-run the same
		// staggered drop to local y 0.
		if (tileScripts != null)
		{
			for (int i = 0; i< 9; i++){
				iTween.MoveTo (tileScripts[i].transform.gameObject, iTween.Hash ("y", 0, "Time", 1f, "easeType", "easeOutBounce", "delay", 0.1f * i, "isLocal", true));
			}
		}
	}
	
	/// <summary>
	/// Flips currentPlayersTurn between 1 and 2. Moving to 2 also launches the AI chooser, which
	/// marks a tile about a second later and re-enters the state machine through
	/// GS_END_PLAYERS_TURN.
	/// </summary>
	void swapPlayers ()
	{
		// on Player 1 --> go to player two
		if (currentPlayersTurn == 1)
		{
			currentPlayersTurn = 2;
			StopAllCoroutines ();
			StartCoroutine (StartAIChooser ());
		} 
		else //player two 
		{
			currentPlayersTurn = 1;
		}
		
		Debug.Log ("NOW ITS PLAYER " + currentPlayersTurn + "'S TURN");
	}
	
	/// <summary>
	/// Frame countdown used by the two turn-wait states.
	/// </summary>
	private int counter;
	
	public void OnGUI(){

		if (!HasGameStarted){
			if (Input.GetMouseButtonDown (0))
			{
				gameState = GS_START_NEW_ROUND;
				HasGameStarted = true;
			}
			
			QualaRenGUI.DrawInstructionTexture(InstructionsTex,3.4133334f);
		}
		else
		{
			// The scoreboard text carries X's points alone; O's total appears only in
			// player2PointsText.
			QualaRenGUI.DrawScoreBoard(player1Points.ToString() + "pts");
			
			QualaRenGUI.DrawStandardCrosshair();
			
			// The dialogue stays drawn for as long as loop waits for the click that starts the
			// next round.
			if (gameState == GS_GAME_OVER_WAIT)
			{
				QualaRenGUI.DrawGameOverDialogue ();	
			}
		}

	}
	
	//maintains tile scripts as we interact with them
	private Tile[] tileScripts;
	/// <summary>
	/// The tile under the camera ray this frame, or null when the ray hits nothing; manage uses it
	/// both for highlighting and for the click.
	/// </summary>
	private Tile _currentMarkedTileScript;
	
	
	/// <summary>
	/// Builds the 3x3 board under tileHolder. Index i maps to row i/3 and column i%3, and
	/// startLocation = 0.5*16.5 - 2.75 = 5.5 centres the grid, so columns 0, 1 and 2 sit at x -5.5,
	/// 0 and 5.5 (rows likewise on z). Each tile spawns 30 units up and bounces down to y 0, with
	/// tile i starting 0.1*i seconds after the first.
	/// </summary>
	void startAnimation ()
	{
		AlreadyFlownDownTiles = true;
		tileScripts = new Tile[9];
		
		Vector3 posn = new Vector3 ( );
		
		float tileSize = 5.5f;
		float startLocation = 0.5f * (tileSize * 3) - tileSize * 0.5f;
		
		for (int i = 0; i< 9; i++)
		{
			GameObject newTile = (GameObject)Instantiate (Resources.Load ("Tile"));
	
			newTile.transform.parent = tileHolder.transform;
		
				// set rows
			int row = Mathf.FloorToInt (i/3);
			int col = Mathf.FloorToInt (i - (row * 3));

			posn.y = 30;
			posn.x = col * tileSize - startLocation;
			posn.z = row * tileSize - startLocation;
		
			newTile.transform.localPosition = posn;
			newTile.transform.localEulerAngles = tileHolder.transform.localEulerAngles;
			newTile.transform.localScale = Vector3.one;
		
			Tile tileScript = newTile.GetComponent<Tile>();
			// init gives the tile its index and the unclaimed value -99 that the win check and the
			// free-tile checks rely on.
			tileScript.init (i);
			
			tileScripts[i] = tileScript;
			
			iTween.MoveTo (newTile, iTween.Hash ("y", 0, "Time", 1f, "easeType", "easeOutBounce", "delay",0.1f * i, "isLocal", true));
		}
	}


	/// <summary>
	/// Runs on every GS_PLAYING frame. It casts a ray along the camera's forward axis, highlights
	/// the hit tile as free or taken, and clears every other highlight. On a click it claims a free
	/// tile for player 1 and ends the turn.
	/// </summary>
	void manage ()
	{			
		Vector3 fwd = Camera.main.transform.TransformDirection(Vector3.forward);
		Ray ray = new Ray(Camera.main.transform.position, fwd);
		RaycastHit hit;
		
		// The huge distance makes the ray effectively unlimited in length.
		if (Physics.Raycast(ray, out hit, 10000000000000000f))
		{	
			float distance = hit.distance;
			Debug.DrawRay(ray.origin, ray.direction * distance, Color.red);
			
			GameObject objectHit = hit.collider.gameObject;
			Tile objScript = objectHit.GetComponent<Tile>();
			
			_currentMarkedTileScript = objScript;
			
			//if tile is already used, dont highlight it
			if (_currentMarkedTileScript.playerIdAssigned < 0)
			{
				_currentMarkedTileScript.highlight ();
			}
			else
			{
				_currentMarkedTileScript.invalidHighlight ();
			}
			
			aimer.SetActive (true);
			aimer.transform.position = hit.point;
		}
		else
		{
			_currentMarkedTileScript = null;
			aimer.SetActive (false);
		}
		
		// Clearing every other tile each frame keeps at most one tile highlighted.
		for (int i = 0; i< 9; i++)
		{
			Tile tileScript = tileScripts[i];
			if (tileScript != _currentMarkedTileScript)
			{
				tileScript.unHighLight ();
			}
		}
		
		// A click or a key counts only when it is not O's turn.
		if ((Input.GetMouseButtonDown (0) || Input.anyKeyDown) && currentPlayersTurn != 2)
		{
			if (_currentMarkedTileScript != null)
			{
				// Clicks on taken tiles are ignored, so the turn ends only once a free tile is
				// claimed.
				if (_currentMarkedTileScript.playerIdAssigned < 0)
				{
					_currentMarkedTileScript.markasPlayer (1);
					SoundManager.PlayClip("cross_drop",false,1f,0f);
					aimer.SetActive (false);
					gameState = GS_END_PLAYERS_TURN;
				}
				else
				{
					Debug.Log ("tile already marked");
				}
			}
		}
	}
	
	/// <summary>
	/// Public entry point for starting a round; it does nothing until the initial drop animation
	/// has finished.
	/// </summary>
	public void startGame()
	{
		if (initialAnimationFinished)
		{
			gameState = GS_START_NEW_ROUND;
		}
	}
	
	/// <summary>
	/// Advances at most one state per call, so every handover costs at least a frame. Worked path
	/// after X clicks: GS_END_PLAYERS_TURN sets counter to 10, and GS_END_PLAYERS_TURN_WAIT counts
	/// it down over 10 frames before evaluating the board. If play continues, GS_START_PLAYERS_TURN
	/// sets counter to 20, and 20 frames later the turn banner appears and GS_PLAYING resumes.
	/// </summary>
	void loop ()
	{
		switch (gameState)
		{
		case GS_PLAYING:
			manage ();	
			break;
		case GS_START_PLAYERS_TURN:
			counter = 20;
			gameState = GS_START_PLAYERS_TURN_WAIT;
			break;
		case GS_START_PLAYERS_TURN_WAIT:
			counter -=1;
			if (counter< 1)
			{
				announcerPlayerTurn ();
				gameState = GS_PLAYING;
			}
			break;
		// Idle until OnGUI's first click or startGame moves the state on.
		case GS_WAIT_FOR_START:
			
			break;	
		case GS_INIT:
			init ();
			// The wait is timed from here, so the start state is reached 0.5 s later even though
			// the staggered drop of tile 8 ends at about 0.8 + 1 = 1.8 s.
			initialAnimationEndTime = Time.time + 0.5f;
			startAnimation ();
			gameState = GS_INIT_ANIMATION_WAIT;
			break;
		case GS_START_NEW_ROUND:
			startNewRound ();
			break;
		case GS_GAME_OVER:
			gameOver ();
			gameState = GS_GAME_OVER_WAIT;
			break;
		case GS_GAME_OVER_WAIT:
			
			// Any click after the result is shown starts a new round, which resets the turn order
			// to X.
			if (Input.GetMouseButtonDown (0))
			{
				gameState = GS_START_NEW_ROUND;
			}
			
			break;
		case GS_INIT_ANIMATION_WAIT:
			Debug.Log ("waiting for initial animation");
			if (Time.time > initialAnimationEndTime)
			{
				initialAnimationFinished = true;
				gameState = GS_WAIT_FOR_START;
				showStartUI ();
			}
			break;
			
		case GS_END_PLAYERS_TURN:
			counter = 10;
			// The banner slides out while the countdown runs.
			hidePlayersTurnMessage ();
			gameState = GS_END_PLAYERS_TURN_WAIT;
			break;
			
		case GS_END_PLAYERS_TURN_WAIT:
			counter -=1;
			if (counter < 1)
			{
				// check if player has  match	
				evaluateGameFinishState ();
			}
			break;
		}
	}
	
	/// <summary>
	/// Shows the solved marker for winnerOfLastGame on the three tiles of a completed line.
	/// </summary>
	void highlightTiles (int location1, int location2, int location3)
	{
		Tile script1 = tileScripts[location1];
		Tile script2 = tileScripts[location2];
		Tile script3 = tileScripts[location3];

		script1.markAsSolved (winnerOfLastGame);
		script2.markAsSolved (winnerOfLastGame);
		script3.markAsSolved (winnerOfLastGame);
	}
	
	void clearTiles ()
	{
		if (tileScripts != null)
		{
			for (int i = 0; i < 9; i++)
			{
				Tile tileScript = tileScripts[i];
				if (tileScript != null)
				{
					Destroy (tileScript.gameObject);
				}
			}
			
			tileScripts = new Tile[9];
		}
	}
	
	/// <summary>
	/// Snapshot of each tile's playerIdAssigned, refreshed at the start of evaluateGameFinishState:
	/// -99 is free, 1 is X, 2 is O.
	/// </summary>
	int[] tileValues = new int[9];
	
	/// <summary>
	/// -1 means no winner; gameOver reads it to choose between draw, X and O.
	/// </summary>
	private int winnerOfLastGame = -1;
	
	/// <summary>
	/// Detects a completed line by summing its three values. Because free tiles hold -99, only
	/// 1+1+1 gives 3 and only 2+2+2 gives 6, while mixes such as 1+2-99 = -96 or 1+1+2 = 4 match
	/// neither. A hit records the winner and marks the three tiles as solved.
	/// </summary>
	bool testLocations (int location1, int location2, int location3)
	{
		bool result = false;
		int sumOfTiles = tileValues[location1] + tileValues[location2] + tileValues[location3];
		if (sumOfTiles == 3)
		{
			Debug.Log ("player 1 has made a match");
			result = true;
			winnerOfLastGame = 1;
		}
		if (sumOfTiles == 6)
		{
			Debug.Log ("player 2 has made a match");
			result = true;
			winnerOfLastGame = 2;
		}
		
		if (result){// highlight tiles if all there
			highlightTiles (location1, location2, location3);
		}
		
		return result;
	}
	
	void evaluateGameFinishState ()
	{
		
		// update tile values
		int totalTilesChosen = 0;
		// Counts claimed tiles while copying their values, so a count of 9 means the board is
		// full.
		for (int i = 0; i < 9; i++)
		{
			Tile tileScript = tileScripts[i];
			tileValues[i] = tileScript.playerIdAssigned;
			if (tileScript.playerIdAssigned > 0)
			{
				totalTilesChosen += 1;
			}
		}
		
		// All eight lines are tested into separate variables with no short-circuit, so every
		// completed line gets its solved markers. If more than one line matches, the last one
		// tested sets winnerOfLastGame.
		bool test1 = testLocations (0, 1, 2);
		bool test2 = testLocations (1, 4, 7);
		bool test3 = testLocations (2, 5, 8);
		bool test4 = testLocations (0, 4, 8);
		bool test5 = testLocations (2, 4, 6);
		
		bool test6 = testLocations (3, 4, 5);
		bool test7 = testLocations (6, 7, 8);
		bool test8 = testLocations (0, 3, 6);

		if (test1 || test2 || test3 || test4 || test5 || test6 || test7 || test8)
		{
			gameState = GS_GAME_OVER;
		}
		else if (totalTilesChosen>8)// if there are no match, but there are no new tiles left
		{
			winnerOfLastGame = -1;
			gameState = GS_GAME_OVER;
		}
		else
		{
			// Play continues only while a tile is free, which guarantees the AI's random search
			// will find one.
			swapPlayers ();
			gameState = GS_START_PLAYERS_TURN;
		}
	}
	
	/// <summary>
	/// Scores the finished game from winnerOfLastGame, plays the matching clip, sets the result
	/// text and refreshes both point labels.
	/// </summary>
	void gameOver ()
	{
		Debug.Log ("GAME OVER");
		
		Debug.Log ("WINNER IS PLAYER:" + winnerOfLastGame);
		
		showGameOverUI ();
		
		if (winnerOfLastGame<0)
		{
			finalScoreText.text = "The game is a draw!";
		}
		else if (winnerOfLastGame == 1)
		{
			SoundManager.PlayClip ("victory", false, 1f, 0f);

			player1Points += 1;
			finalScoreText.text = "X won the game!";
		}
		else
		{
			SoundManager.PlayClip ("failure", false, 1f, 0f);
			player2Points += 1;
			finalScoreText.text = "O won the game!";
		}
		
		updatePointsDisplay ();
	}
	
	// transitions controlled by the iTween colls
	void showGameOverUI ()
	{
		hideUI ();
		endGameEffect.SetActive (true);
		
		// Starts far above its resting place and slides to local y 0 over 0.5 s after a 1.5 s
		// delay.
		gameOverUI.transform.localPosition = new Vector3 (0,1000,0);
		iTween.MoveTo (gameOverUI, iTween.Hash ("y", 0, "Time", 0.5f, "easeType", "easeOutQuad", "isLocal", true, "delay", 1.5f));
	}
	
	void showGameUI ()
	{
		hideUI ();
	}
	
	void showStartUI ()
	{
		hideUI ();
	}
	
	
	void hideUI ()
	{
		endGameEffect.SetActive (false);
	}
	
	void init ()
	{
		hideUI ();
		endGameEffect.SetActive (false);
		aimer.SetActive (false);
	}

	void Awake ()
	{
		mainCameraRef = Camera.mainCamera;
	}
	
	void updatePointsDisplay ()
	{
		player1PointsText.text = player1Points.ToString();
		player2PointsText.text = player2Points.ToString();
	}
	
	//NEW ROUND SPECIFIC
	public GameObject endGameEffect;
	public GameObject turnAnnouncer;
	public UILabel turnAnnouncerTextField;
	
	/// <summary>
	/// 1 is X, the human; 2 is O, the AI. startNewRound sets it back to 1.
	/// </summary>
	int currentPlayersTurn = 1;
	
	/// <summary>
	/// Resets the banner to y -100, sets its text for the side to move and slides it up to y 0 over
	/// 0.5 s; hidePlayersTurnMessage slides it back down.
	/// </summary>
	void announcerPlayerTurn ()
	{
		//determine whose turn it is
		turnAnnouncer.transform.localPosition = new Vector3 (0,-100,0);
		if (currentPlayersTurn == 1)
		{
			turnAnnouncerTextField.text =  "X's Turn";
		}
		else
		{
			turnAnnouncerTextField.text =  "O's Turn";
		}
		
		iTween.MoveTo (turnAnnouncer, iTween.Hash ("y", 0, "Time", 0.5f, "easeType", "easeOutQuad", "isLocal", true));
	}
	
	void hidePlayersTurnMessage ()
	{
		iTween.MoveTo (turnAnnouncer, iTween.Hash ("y", -100, "Time", 0.4f, "easeType", "easeInQuad", "isLocal", true));
	}
	
	
	/// <summary>
	/// Resets the turn order to X and queues GS_START_PLAYERS_TURN before any tile work, so the
	/// state is set even when the method returns early.
	/// </summary>
	public void startNewRound ()
	{
		currentPlayersTurn = 1;
		updatePointsDisplay ();
		showGameUI ();
		gameState = GS_START_PLAYERS_TURN;
		
		//if we already spawned tiles, leave, and just show ui
		if (AlreadyFlownDownTiles)
		{
			AlreadyFlownDownTiles = false;
			
			return;
		}
		
		// Later rounds destroy the old tiles and rebuild them with the same layout and drop as
		// startAnimation.
		clearTiles ();
		
		//reset the tiles
		
		tileScripts = new Tile[9];
		
		Vector3 posn = new Vector3 ( );
		
		float tileSize = 5.5f;
		float startLocation = 0.5f * (tileSize * 3) - tileSize * 0.5f;
		
		for (int i = 0; i< 9; i++)
		{
			GameObject newTile = (GameObject)Instantiate (Resources.Load ("Tile"));
	
			newTile.transform.parent = tileHolder.transform;
		
				// set rows
			int row = Mathf.FloorToInt (i/3);
			int col = Mathf.FloorToInt (i - (row * 3));

			posn.y = 30;
			posn.x = col * tileSize - startLocation;
			posn.z = row * tileSize - startLocation;
		
			newTile.transform.localPosition = posn;
			newTile.transform.localEulerAngles = tileHolder.transform.localEulerAngles;
			newTile.transform.localScale = Vector3.one;
		
			Tile tileScript = newTile.GetComponent<Tile>();
			tileScript.init (i);
			
			tileScripts[i] = tileScript;
			
			iTween.MoveTo (newTile, iTween.Hash ("y", 0, "Time", 1f, "easeType", "easeOutBounce", "delay",0.1f * i, "isLocal", true));
		}
	}
	
	/// <summary>
	/// Waits one second, then tries one random index from 0 to 8 per frame until it hits a tile
	/// still at -99. It marks that tile O and hands control back through GS_END_PLAYERS_TURN.
	/// Random.Range with int arguments excludes the upper bound 9, so every index is in range.
	/// </summary>
	public IEnumerator StartAIChooser ()
	{
		bool hasFoundTile = false;
		
		Debug.Log ("Has Started AI Chooser");
		yield return new WaitForSeconds (1f);
		
		while (!hasFoundTile)
		{
			Debug.Log ("searching");
				
			int randID = Random.Range (0, 9);	
		
			Tile tile = tileScripts[randID];
		
			if (tile.playerIdAssigned == -99)
			{
				Debug.Log ("AI has found a tile");
				tile.markasPlayer (2);
				SoundManager.PlayClip ("naught_drop",false,1f,0f);
				gameState = GS_END_PLAYERS_TURN;
				hasFoundTile = true;
				break;
			}
			// Yielding a plain value resumes the coroutine on the next frame, so retries are
			// spread one per frame.
			yield return false;
		}	
		yield return true;
	}
}
