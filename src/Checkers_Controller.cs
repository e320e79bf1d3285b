/*
 * Runs the checkers game as a state machine that Update advances once per frame. After Start,
 * gameState is set only through changeGameState. Most states do their work and then hand over to a
 * WAIT state, which polls input, a Time.time deadline or a frame counter before moving on. The
 * board, piece, camera and sound components are called in turn: pieces highlight their moves, the
 * camera reports the tile under the cursor, and the piece manager carries out moves and reports
 * jumps and wins. Turns alternate between PLAYER_1 and PLAYER_2, and with AIEnabled set, player
 * two's move comes from chooseRandomMoveForAI without mouse input.
 */
using UnityEngine;

public class  Checkers_Controller: MonoBehaviour {
	
	
	/// <summary>
	/// Only equality is ever tested on these codes, so the gaps between the values carry no meaning
	/// in the code.
	/// </summary>
	const int GS_INIT					= 0;
	const int GS_SETUP_GAME				= 5;
	const int GS_SETUP_GAME_WAIT		= 6;
	const int GS_PLAYING				= 10;
	const int GS_PLAYER_CHOOSE_PIECE	= 20;
	const int GS_WAIT_BEFORE_PLAYER_CHOOSE_PIECE	= 21; 
	const int GS_PLAYER_CHOOSE_PIECE_WAIT	= 25;
	const int GS_PLAYER_CHOOSE_MOVE			= 30;
	const int GS_PLAYER_CHOOSE_MOVE_WAIT	= 35;
	const int GS_PLAYER_MOVES				= 40;
	const int GS_PLAYER_MOVES_WAIT			= 45;
	const int GS_CHANGE_PLAYERS				= 50;
	const int GS_GAME_OVER					= 60;
	const int GS_GAME_OVER_WAIT				= 65;
	const int GS_GAME_OVER_WAIT_2			= 66;
	const int GS_GAME_OVER_WAIT_3			= 67;
	
	public bool AIEnabled;
	
	public Texture2D instructionsTex;

	public AnimationSequenceManager sequencer;

	/// <summary>
	/// Absolute Time.time deadline set by one state and read by the next. GS_INIT sets now+2, so
	/// the first setup waits two seconds. Coming from GS_GAME_OVER_WAIT_3 the deadline has already
	/// passed, so setup runs on the next frame.
	/// </summary>
	private float miscGameTimer; 
	
	public BoardManager _boardManager;
	public PieceManager _pieceManager;
	public CheckersCameraController _cameraController; 
	
	/// <summary>
	/// Only PLAYER_1 and PLAYER_2 are used in this class, for turns, piece counts and the winner.
	/// </summary>
	public const int PLAYER_1 = 1;
	public const int PLAYER_2 = 2;
	public const int PLAYER_1_KING = 10;
	public const int PLAYER_2_KING = 11;
	private int currentPlayersTurn = PLAYER_1;
	
	private int gameState;
	/// <summary>
	/// Counts frames, not seconds: GS_GAME_OVER sets 90 and GS_GAME_OVER_WAIT takes one off per
	/// Update, about 1.5 s at 60 fps.
	/// </summary>
	private int counter; 

	public CheckersSoundManager _soundManager;

	void Start()
	{
		// Time.time follows timeScale, so this keeps every deadline running at normal speed.
		Time.timeScale = 1.0f; 
		gameState = GS_INIT;
	}
	
	void Update () 
	{
		loop();
	}

	void OnGUI()
	{
		// The instructions overlay shows only before play starts and after the player clicks past
		// the game-over screen.
		if( gameState == GS_INIT ||  
		    gameState == GS_GAME_OVER_WAIT_2 ||  gameState == GS_GAME_OVER_WAIT_3 ||
		    gameState == GS_SETUP_GAME || gameState == GS_SETUP_GAME_WAIT  )
		{
			QualaRenGUI.DrawInstructionTexture( instructionsTex, 3.4133334f );
		}
	}

	private void SetupNewGame()
	{
		_cameraController.HideCursor();
		
		// Old selections and pieces are cleared before new ones are placed. Resetting the win flag
		// and the turn means the next piece choice belongs to player one.
		_boardManager.DeselectAllTiles();
		_pieceManager.clearExistingGame();
		_pieceManager.SetupPlayers( 3 );
		_pieceManager.gameHasBeenWon = false;
		_pieceManager.gameHasBeenWonByPlayer = PLAYER_1;
		currentPlayersTurn = PLAYER_1;		
	}

	/* INIT */	 
	
	private void init()
	{
		_boardManager.SetupBoard(8,8);							
		// Called once, from GS_INIT. The camera controller taken from this GameObject replaces any
		// reference set in the inspector.
		_cameraController = gameObject.GetComponent<CheckersCameraController>();
	}
	
	private void loop() 
	{
		switch( gameState ) 
		{
			case GS_INIT:
				
				// This state lasts a single frame: it starts the intro animation, builds the 8x8
				// board and sets a two-second delay before setup.
				sequencer.PlayAnimation( "Take 001", 0, false, UnityEngine.PlayMode.StopAll, QueueMode.PlayNow, 1.0f, 0.0f );
				init();
				miscGameTimer = Time.time + 2.0f;
				
				changeGameState( GS_SETUP_GAME );
				break; 
				
				case GS_SETUP_GAME:
					
					if( Time.time > miscGameTimer )
					{
						miscGameTimer = Time.time + 2.0f;						
						SetupNewGame();						
						changeGameState( GS_SETUP_GAME_WAIT );
					}
					break;
					
					case GS_SETUP_GAME_WAIT:
						// A click only counts once the two-second delay set in GS_SETUP_GAME has
						// passed; an earlier click is ignored.
						if( Input.GetMouseButtonDown( 0 ) && Time.time > miscGameTimer )
						{
							changeGameState( GS_PLAYER_CHOOSE_PIECE );
						}
					break;
					
			case GS_PLAYER_CHOOSE_PIECE:
				// Runs once per turn because the state is left in the same frame. For the AI, play
				// goes straight to GS_PLAYER_MOVES and skips the selection states.
				_pieceManager.highlightAvailableMovesForPlayer( currentPlayersTurn );
				
				if( AIEnabled && currentPlayersTurn == PLAYER_2 )
				{
					_pieceManager.chooseRandomMoveForAI();
					changeGameState( GS_PLAYER_MOVES );
				}
				else
				{
					changeGameState( GS_PLAYER_CHOOSE_PIECE_WAIT );					
				}

			break; 
			
			case GS_PLAYER_CHOOSE_PIECE_WAIT:
				
	
				_cameraController.Manage(); 
				
				// Any key or button press sends the tile under the cursor to the piece manager.
				// The state holds until the piece manager accepts a piece that can move.
				if( Input.anyKeyDown )
				{
					if( _cameraController.currentSelectedTile != null )
					{
						bool result = _pieceManager.TryAndSelectPieceThatCanMove( _cameraController.currentSelectedTile.xPos,
																		  		  _cameraController.currentSelectedTile.yPos );
					
						if( result )
						{
							changeGameState( GS_PLAYER_CHOOSE_MOVE );					
						}
					}
				}
				
			break;
			
			case GS_PLAYER_CHOOSE_MOVE:
				
				// A pass-through state: the wait begins on the next frame.
				changeGameState( GS_PLAYER_CHOOSE_MOVE_WAIT );
				
				break;
			
			case GS_PLAYER_CHOOSE_MOVE_WAIT:
				
				
				_cameraController.Manage();					
				
				if( Input.anyKeyDown == true )
				{
					if( _cameraController.currentSelectedTile != null )
					{
						// A press over a tile marked by ShowAsAvailableMove makes the move, and a
						// press over any other tile does nothing. A press over no tile cancels the
						// selection and returns to choosing a piece.
						if( _cameraController.currentSelectedTile.canBeMovedTo == true )
						{
							Debug.Log( "MOVE PIECE!" );

							_boardManager.DeselectAllTiles();			
							_pieceManager.MoveCurrentSelectedPieceToTile( _cameraController.currentSelectedTile );
							_pieceManager.UnHighlightAllObjects();
							changeGameState( GS_PLAYER_MOVES );
						}
					}
					else
					{
						Debug.Log( "NULL!" );
						
						_boardManager.DeselectAllTiles();
						_pieceManager.ClearSelectionAfterMove();
						_cameraController.ClearSelection();
						
						_boardManager.DeselectAllTiles();
						changeGameState( GS_PLAYER_CHOOSE_PIECE );
					}
				
				}
									
			break;
						
			case GS_PLAYER_MOVES:
			
				// Also re-entered for each further jump in a chain, so the cursor stays hidden
				// while the pieces animate.
				_cameraController.HideCursor();
				
				counter = 50; 
				changeGameState( GS_PLAYER_MOVES_WAIT );
		
				
			break; 
		
			case GS_PLAYER_MOVES_WAIT:
		
					// Win, extra-jump and turn checks wait until no piece is animating, so they
					// see the board after the move.
					bool piecesMoving = _pieceManager.AreThereAnyPiecesStillMoving();
					if( false == piecesMoving )
					{
						// if a jump was just made, check if this current player can make another jump with this piece in the same square. 
						//	if not then finish, if they can the change gamestate to GS_PlAYER_MOVES and do the jump. they must jump if they can. 
					
						if( true == _pieceManager.HasGameBeenWon() )
						{
							changeGameState( GS_GAME_OVER );
						}
						else
						{
							bool anotherJumpMade = false;
							
							if( _pieceManager.jumpWasJustMade )
							{						
								// A further jump loops back through GS_PLAYER_MOVES without
								// clearing the selection or changing turns.
								if( true == _pieceManager.TestForAnotherJump( currentPlayersTurn ) )
								{
									changeGameState( GS_PLAYER_MOVES );
									anotherJumpMade = true;
								}
							}							
							
							if( false == anotherJumpMade )
							{
								_pieceManager.ClearSelectionAfterMove();								
								changeGameState( GS_CHANGE_PLAYERS );
							}
						}
					}
				
				
			break;
			
			case GS_CHANGE_PLAYERS:
				
					var playerOnePieceCount = _pieceManager.getPieceCount(PLAYER_1);
					var playerTwoPieceCount = _pieceManager.getPieceCount(PLAYER_2);
					// Player one's count is checked first, so if both counts were zero, player two
					// would be named the winner.
					if( playerOnePieceCount == 0 )
					{						
						_pieceManager.gameHasBeenWon = true;
						_pieceManager.gameHasBeenWonByPlayer = PLAYER_2;
						changeGameState( GS_GAME_OVER );
					}
					else if( playerTwoPieceCount == 0 )
					{
						_pieceManager.gameHasBeenWon = true;
						_pieceManager.gameHasBeenWonByPlayer = PLAYER_1;
						changeGameState( GS_GAME_OVER );
					}
					else
					{
						// Only the handover to player two waits, for a random 0.75 to 1.5 seconds;
						// the handover back to player one goes straight to choosing a piece.
						if( currentPlayersTurn == PLAYER_1 )
						{
							changeGameState( GS_WAIT_BEFORE_PLAYER_CHOOSE_PIECE );
							miscGameTimer = Time.time + Random.Range( 0.75f, 1.5f );
							currentPlayersTurn = PLAYER_2;
						}
						else
						{
							changeGameState( GS_PLAYER_CHOOSE_PIECE );
							currentPlayersTurn = PLAYER_1;
						}
					}			

			break;
			
			case GS_WAIT_BEFORE_PLAYER_CHOOSE_PIECE:
				
				if( Time.time > miscGameTimer )
				{
					changeGameState( GS_PLAYER_CHOOSE_PIECE );
				}
			break;
			
			case GS_GAME_OVER:
				
				Debug.Log("GAME HAS BEEN WON BY PLAYER " + _pieceManager.gameHasBeenWonByPlayer );
				
				// A PLAYER_1 win plays the red sound and a PLAYER_2 win the black sound; the
				// loser's pieces are then destroyed.
				if( _pieceManager.gameHasBeenWonByPlayer == PLAYER_1 )
				{
					_soundManager.PlayRedWinsSound();
					_pieceManager.DestroyLosingPlayersPieces( PLAYER_2 );
				}
				else
				{
					_soundManager.PlayBlackWinsSound();
					_pieceManager.DestroyLosingPlayersPieces( PLAYER_1 );
				}

				counter = 90; 
				changeGameState( GS_GAME_OVER_WAIT );
				break;
				
				case GS_GAME_OVER_WAIT:
					counter--;
					if (counter < 1)
					{
						changeGameState( GS_GAME_OVER_WAIT_2 ); 
					}
					break;
	
					case GS_GAME_OVER_WAIT_2:
						// A click hides all pieces and starts a three-second pause. After it, the
						// game returns to GS_SETUP_GAME without calling init again.
						if( Input.GetMouseButtonDown(0) == true )
						{
							_pieceManager.HideAllPieces();
							changeGameState( GS_GAME_OVER_WAIT_3 );
							miscGameTimer = Time.time + 3.0f;		
						}
					break;
						
						case GS_GAME_OVER_WAIT_3:
							if (Time.time > miscGameTimer) 
							{
								changeGameState( GS_SETUP_GAME ); 
							}
						break;

		}
	}


	/// <summary>
	/// Only stores the value: the new state's case runs on the next Update, so each transition
	/// takes one frame.
	/// </summary>
	private void changeGameState( int _newState )
	{
		gameState = _newState;
	}


	
	

} 
