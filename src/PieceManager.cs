/*
 * Keeps the checkers pieces in a width-by-height grid indexed [x,y], and answers every query about
 * pieces through that grid. SetupPlayers fills the grid, highlightAvailableMovesForPlayer sets
 * each piece's move flags, and TryAndSelectPieceThatCanMove or chooseRandomMoveForAI use those
 * flags to pick a destination. MoveCurrentSelectedPieceToTile then performs the move, removes any
 * jumped piece and checks the win rule, and TestForAnotherJump can chain a further capture. The
 * move flags must be recomputed before selecting or moving, because every later step reads them
 * rather than re-checking the board.
 */
using System;
using UnityEngine;

public class PieceManager : MonoBehaviour {

	/// <summary>
	/// Set only by MoveCurrentSelectedPieceToTile when a piece reaches the far row, with
	/// gameHasBeenWonByPlayer holding 1 or 2.
	/// </summary>
	public bool gameHasBeenWon =false;
	public int gameHasBeenWonByPlayer=0;
	public PlayerPiece currentlySelectedPiece;
	/// <summary>
	/// Grid of live pieces indexed [x,y]; an empty square is null. The loops below walk it as
	/// [j,i], with j over width and i over height.
	/// </summary>
	PlayerPiece[,] AllPlayerPieces;
	public BoardManager _boardManager;
	public GameObject piece_player1;
	public GameObject piece_player2;
	/// <summary>
	/// Raised whenever a capture happens in a move, and cleared at the start of TestForAnotherJump
	/// and highlightAvailableMovesForPlayer.
	/// </summary>
	public bool jumpWasJustMade=false;
	public CheckersSoundManager _soundManager;

	/// <summary>
	/// Calls PieceHasBeenTaken on every piece of the given player; the grid slots themselves are
	/// left holding those pieces.
	/// </summary>
	public void DestroyLosingPlayersPieces(int _destroyPlayerNumber){

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece!=null){
					if(tempPiece.playerNumber==_destroyPlayerNumber){
						tempPiece.PieceHasBeenTaken();
					}
				}		

			}

		}
	}


	public void showAllPiecesRevealing(){

			

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				

				if(tempPiece!=null){
					tempPiece.AnimateIn();
				}
				
			
			}

		}	
		
	}

	public void HideAllPieces(){
		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece!=null){
					tempPiece.RemovePieceAfterGameOver();
				}
				
				
			}
			
		}	
	}

	/// <summary>
	/// Destroys the piece GameObjects but leaves the old array in place; SetupPlayers allocates a
	/// fresh grid afterwards.
	/// </summary>
	public void clearExistingGame(){

		if(AllPlayerPieces!=null){
			for(int i =0;i<_boardManager.board_height;i++){
				for(int j =0;j<_boardManager.board_width;j++){
					
					PlayerPiece tempPiece = AllPlayerPieces[j,i];
	
					if(tempPiece!=null){
						Destroy(tempPiece.gameObject);
					}

				}
				
			}	
		}
		
	}

	/// <summary>
	/// Plays a move for player 2 using the flags left by highlightAvailableMovesForPlayer, so that
	/// method must have run for player 2 first.
	/// </summary>
	public void chooseRandomMoveForAI(){

		bool jumpIsAvailable=false;
		

		//Do this to see if a jump is available before chooing a piece

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece != null){
					
					if(tempPiece.playerNumber==2){
						
						if(tempPiece.leftIsJumpMove || tempPiece.rightIsJumpMove){
							jumpIsAvailable=true;
						}
						
					}
					
				}	
				
			}
		}
		Debug.Log("jumpIsAvailable:" + jumpIsAvailable);

		//here we build an array of the pieces that can move
		//if a jump is available, only pieces that can jump are added

		PlayerPiece[] randomPiecesCheatingForJumps = new PlayerPiece[12];
		int candidateCount=0;

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece != null){
					
					if(tempPiece.playerNumber==2){
						
						// Mirrors the forced-capture rule: when any jump exists, only jumping
						// pieces are eligible.
						if(jumpIsAvailable==true){
							if(tempPiece.leftIsJumpMove || tempPiece.rightIsJumpMove){
								randomPiecesCheatingForJumps[candidateCount]=tempPiece;	
								candidateCount++;
							}

						}else{
							if(tempPiece.canMoveLeft || tempPiece.canMoveRight){
								randomPiecesCheatingForJumps[candidateCount]=tempPiece;	
								candidateCount++;
							}
						}

						
					}
					
				}	
				
			}
		}



		// The integer overload of Random.Range excludes its upper bound, so the index falls in
		// 0..candidateCount-1.
		int rand_index = UnityEngine.Random.Range(0, candidateCount);
		currentlySelectedPiece = randomPiecesCheatingForJumps[rand_index];



		Debug.Log("currentlySelectedPiece:" + currentlySelectedPiece);
		Debug.Log("currentCount:" + candidateCount);


		bool isMoveLeft=false;
		bool isMoveRight=false;
		// With both sides open, a lone jump side wins; otherwise a value in 0..9 gives an even
		// split, below 5 going left.
		if(currentlySelectedPiece.canMoveLeft && currentlySelectedPiece.canMoveRight){
			if(currentlySelectedPiece.leftIsJumpMove && !currentlySelectedPiece.rightIsJumpMove){
				isMoveLeft=true;
			}else if(!currentlySelectedPiece.leftIsJumpMove && currentlySelectedPiece.rightIsJumpMove){
				isMoveRight=true;
			}else{
				int moveRand = UnityEngine.Random.Range(0, 10);
				if(moveRand<5){
					isMoveLeft=true;
				}else{
					isMoveRight=true;
				}
			}
		}else if(currentlySelectedPiece.canMoveLeft){
			isMoveLeft=true;
		}else if(currentlySelectedPiece.canMoveRight){
			isMoveRight=true;
		}

		int chosenX = currentlySelectedPiece.xPos;
		int chosenY = currentlySelectedPiece.yPos;
		// A jump moves two diagonal steps. For example a player 2 piece at (3,5) with
		// moveDirection -1 jumping left goes 3→2→1 in x and 5→4→3 in y, landing on (1,3).
		if(isMoveLeft){
			Debug.Log("MOVING LEFT");
			chosenX--;
			chosenY+=currentlySelectedPiece.moveDirection;

			if(currentlySelectedPiece.leftIsJumpMove){
				
				_soundManager.PlayRedPieceTakenSound();
				chosenX--;
				
				chosenY+=currentlySelectedPiece.moveDirection;
			}

		}else{
			Debug.Log("MOVING RIGHT");
			chosenX++;
			chosenY+=currentlySelectedPiece.moveDirection;

			if(currentlySelectedPiece.rightIsJumpMove){
				
				_soundManager.PlayRedPieceTakenSound();
				chosenX++;
				
				chosenY+=currentlySelectedPiece.moveDirection;
			}

		}

		CheckersTile goToTile = _boardManager.GetTileAtLocation(chosenX,chosenY);
		MoveCurrentSelectedPieceToTile(goToTile);

		UnHighlightAllObjects();
		

	}


	/// <summary>
	/// Selects the piece at (x,y) if its canBeMoved flag is set, highlights its destination tiles
	/// and stores them on the piece, returning true only on selection.
	/// </summary>
	public bool TryAndSelectPieceThatCanMove(int x, int y){
		CheckersTile destinationTileForLeft=null;
		CheckersTile destinationTileForRight=null;

		PlayerPiece pieceToMove = GetPieceAtPosition(x,y);
		if(pieceToMove!=null){
			
			if(pieceToMove.canBeMoved){
				UnHighlightAllObjects();
				currentlySelectedPiece = pieceToMove;
				currentlySelectedPiece.Select();
				
				int currentX=x+1;
				int currentY=y+currentlySelectedPiece.moveDirection;
				
				if(currentlySelectedPiece.canMoveRight){
					if(currentlySelectedPiece.rightIsJumpMove){
						Debug.Log("rightIsJumpMove");
						// A jump destination is one more diagonal step beyond the neighbouring
						// square, e.g. from (2,2) moving +1 right, the neighbour is (3,3) and the
						// landing tile is (4,4).
						pieceToMove.rightMoveTile = _boardManager.HighlightTileForMoving(currentX+1,currentY+currentlySelectedPiece.moveDirection);
					}else{
						pieceToMove.rightMoveTile = _boardManager.HighlightTileForMoving(currentX,currentY);
					}
				}
				
				currentX=x-1;
				currentY=y+currentlySelectedPiece.moveDirection;
				if(currentlySelectedPiece.canMoveLeft){
					if(currentlySelectedPiece.leftIsJumpMove){
						Debug.Log("leftIsJumpMove");
						pieceToMove.leftMoveTile = _boardManager.HighlightTileForMoving(currentX-1,currentY+currentlySelectedPiece.moveDirection);
					}else{
						pieceToMove.leftMoveTile = _boardManager.HighlightTileForMoving(currentX,currentY);
					}
				}

				// If only one side is a jump, the plain move on the other side is disabled and its
				// tile hidden, so the player must capture.
				if(currentlySelectedPiece.rightIsJumpMove && !currentlySelectedPiece.leftIsJumpMove){
					currentlySelectedPiece.canMoveLeft=false;
					if(pieceToMove.leftMoveTile!=null){
						pieceToMove.leftMoveTile.Deactivate();
					}
				}
				
				if(currentlySelectedPiece.leftIsJumpMove && !currentlySelectedPiece.rightIsJumpMove){
					currentlySelectedPiece.canMoveRight=false;
					if(pieceToMove.rightMoveTile!=null){
						pieceToMove.rightMoveTile.Deactivate();
					}
				}
				
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// True if any piece in the grid still reports isMoving.
	/// </summary>
	public bool AreThereAnyPiecesStillMoving(){
		bool areMoving = false;


		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece!=null){
					if(tempPiece.isMoving){
						areMoving=true;
					}
				}		



			}
		}
		 
		return areMoving;

	}

	public int getPieceCount(int playerNum){
		int count=0;

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece!=null){
					if(tempPiece.playerNumber==playerNum){
						count++;
					}
				}		
				
				
				
			}
		}

		return count;
	}

	/// <summary>
	/// Assumes a piece is present at (x,y); the slot is emptied after the piece is told it was
	/// taken.
	/// </summary>
	void DestroyPieceAtLocation(int x, int y){

		
		PlayerPiece pieceToTake = GetPieceAtPosition(x,y);
	
		pieceToTake.PieceHasBeenTaken();
		
		AllPlayerPieces[x,y]=null;


	}

	/// <summary>
	/// Emptying the old slot first matters, because the piece's xPos/yPos are still the old
	/// coordinates here and are used for the capture square below.
	/// </summary>
	public void MoveCurrentSelectedPieceToTile(CheckersTile _moveToTile){

		AllPlayerPieces[currentlySelectedPiece.xPos,currentlySelectedPiece.yPos]=null;

		// The sign of the x difference tells which diagonal was taken: negative means left,
		// positive right, and only that side's jump flag decides whether a capture happens.
		int sideWaysMoveDirection = _moveToTile.xPos - currentlySelectedPiece.xPos;


		Debug.Log("sideWaysMoveDirection:" + sideWaysMoveDirection);
		this._soundManager.PlayPieceMoves();
		if(sideWaysMoveDirection<0){
			if(currentlySelectedPiece.leftIsJumpMove){
				// The captured piece sits on the square one diagonal step from the starting
				// square, midway to a jump's landing tile.
				int destroyXPos = currentlySelectedPiece.xPos-1;
				int destroyYPos = currentlySelectedPiece.yPos+currentlySelectedPiece.moveDirection;
				
				jumpWasJustMade=true;
				this._soundManager.PlayBlackPieceTakenSound();
				
				DestroyPieceAtLocation(destroyXPos,destroyYPos);
			}
		}

		if(sideWaysMoveDirection>0){
			if(currentlySelectedPiece.rightIsJumpMove){

				this._soundManager.PlayBlackPieceTakenSound();

				int destroyXPos = currentlySelectedPiece.xPos+1;
				int destroyYPos = currentlySelectedPiece.yPos+currentlySelectedPiece.moveDirection;

				jumpWasJustMade=true;
				DestroyPieceAtLocation(destroyXPos,destroyYPos);
			}
		}
		
		int newX = _moveToTile.xPos;
		int newY = _moveToTile.yPos;
		
			
		// Grid coordinates become world coordinates: scaled by tile_spacing, then shifted by the
		// board offsets; y on the board maps to z in the world.
		Vector3 newPosition = new Vector3(newX, 0f, newY);
		newPosition*=_boardManager.tile_spacing;
		newPosition.x-=_boardManager.boardXOffset;
		newPosition.z-=_boardManager.boardYOffset;
		
		
		currentlySelectedPiece.MoveToPosition(newX,newY, newPosition);

		
		AllPlayerPieces[newX,newY] = currentlySelectedPiece;
		
		
		// Reaching the opponent's back row ends the game: player 2, moving down, wins at y 0;
		// player 1 wins at the top row.
		if(currentlySelectedPiece.moveDirection<0){
			if(newY == 0){
				gameHasBeenWonByPlayer=2;
				gameHasBeenWon=true;
				
				Debug.Log("Game has been won by player 2");
			}
		}else {
			if(newY == _boardManager.board_height-1){
				gameHasBeenWonByPlayer=1;
				gameHasBeenWon=true;
				Debug.Log("Game has been won by player 1");
			}
		}
	}
	public void ClearSelectionAfterMove(){
		currentlySelectedPiece = null;
	}
	public void UnHighlightAllObjects(){

		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				
				if(tempPiece!=null){
					tempPiece.Deselect();
				}
			}

		}



	}

	public PlayerPiece GetPieceAtPosition(int x, int y){
		return AllPlayerPieces[x,y];
	}


	/// <summary>
	/// After a jump, checks only the selected piece for a follow-on capture, trying left before
	/// right, and performs the first one found immediately, returning true; false means the chain
	/// is over.
	/// </summary>
	public bool TestForAnotherJump(int _currentPlayersTurn){

		Debug.Log("TEST FOR ANOTHER JUMP");

		jumpWasJustMade=false;

		// Old flags are cleared so MoveCurrentSelectedPieceToTile sees only the jump flag set
		// below.
		currentlySelectedPiece.clearAvailableMoves();

		int xPos = currentlySelectedPiece.xPos;
		int yPos = currentlySelectedPiece.yPos+currentlySelectedPiece.moveDirection;

		bool jumpFound=false;

		int pieceToFind = GetPieceAtLocation(xPos-1,yPos);

		// The diagonal neighbour must be on the board (not -1), occupied (not 0) and not the
		// mover's own piece.
		if(pieceToFind!=-1 && pieceToFind!=_currentPlayersTurn && pieceToFind!=0){

			int offsetX = xPos-2;
			int offsetY = yPos+currentlySelectedPiece.moveDirection;
			pieceToFind = GetPieceAtLocation(offsetX,offsetY);

			// Landing must be exactly 0: an empty square on the board, as off-board returns -1.
			if(pieceToFind==0){

				jumpFound=true;
				currentlySelectedPiece.leftIsJumpMove = true;
				currentlySelectedPiece.canMoveLeft = true;
				CheckersTile moveToTile = _boardManager.GetTileAtLocation(offsetX,offsetY);
				MoveCurrentSelectedPieceToTile(moveToTile);

				jumpWasJustMade=true;


				return true;

			}
		}

		pieceToFind = GetPieceAtLocation(xPos+1,yPos);
		if(pieceToFind!=-1 && pieceToFind!=_currentPlayersTurn && pieceToFind!=0){
			
			int offsetX = xPos+2;
			int offsetY = yPos+currentlySelectedPiece.moveDirection;
			pieceToFind = GetPieceAtLocation(offsetX,offsetY);
			
			if(pieceToFind==0){
				
				jumpFound=true;
				currentlySelectedPiece.rightIsJumpMove = true;
				currentlySelectedPiece.canMoveRight = true;
				CheckersTile moveToTile = _boardManager.GetTileAtLocation(offsetX,offsetY);
				MoveCurrentSelectedPieceToTile(moveToTile);
				jumpWasJustMade=true;
				return true;
			}
		}
	

		return false;
	}

	public bool HasGameBeenWon(){
		return gameHasBeenWon;
	}

	
	/// <summary>
	/// Recomputes move flags for every piece of the given player: player 1 moves up in y, player 2
	/// down. Pieces with any legal move are highlighted, the rest deselected.
	/// </summary>
	public void highlightAvailableMovesForPlayer(int _currentPlayersTurn){

		int moveDirection=1;
		if(_currentPlayersTurn==2){
			moveDirection=-1;
		}

		jumpWasJustMade=false;

		int pieceAtPos;
		int secondPieceAtPos;

		bool jumpFound=false;
		for(int i =0;i<_boardManager.board_height;i++){
			for(int j =0;j<_boardManager.board_width;j++){
				
				PlayerPiece tempPiece = AllPlayerPieces[j,i];
				

				if(tempPiece!=null){
					
					// Flags are cleared for every piece, including the other player's, so stale
					// flags never carry over between turns.
					tempPiece.clearAvailableMoves();

					if(tempPiece.playerNumber==_currentPlayersTurn){
						int xPos = tempPiece.xPos;
						int yPos = tempPiece.yPos+moveDirection;

						bool validMove=false;

						pieceAtPos = GetPieceAtLocation(xPos-1,yPos);
						if(pieceAtPos!=-1){
							if(pieceAtPos==0){
								validMove=true;
								tempPiece.canMoveLeft=true;
							}else if(pieceAtPos!=_currentPlayersTurn){
								// A jump needs an opposing neighbour and an empty square one
								// further step along the same diagonal.
								secondPieceAtPos = GetPieceAtLocation(xPos-2,yPos+moveDirection);
								if(secondPieceAtPos==0){
									
									validMove=true;
									tempPiece.leftIsJumpMove = true;
									jumpFound=true;
									tempPiece.canMoveLeft=true;

								}
							}
						}

						pieceAtPos = GetPieceAtLocation(xPos+1,yPos);
						if(pieceAtPos!=-1){
							if(pieceAtPos==0){
								validMove=true;
								tempPiece.canMoveRight=true;
							}else if(pieceAtPos!=_currentPlayersTurn ){
								secondPieceAtPos = GetPieceAtLocation(xPos+2,yPos+moveDirection);
								if(secondPieceAtPos==0){

									jumpFound=true;
									tempPiece.rightIsJumpMove = true;
									tempPiece.canMoveRight=true;
									
									validMove=true;
								}
							}
						}
					

						if(validMove){
							tempPiece.HighlightAsAvailableForMove();
						}else{
							tempPiece.Deselect();
						}
					}
				}
				

			}
		}

		//remove non jump moves if there is a  jump move available by player
		if(jumpFound==true){

			for(int i =0;i<_boardManager.board_height;i++){
				for(int j =0;j<_boardManager.board_width;j++){
					
					PlayerPiece tempPiece = AllPlayerPieces[j,i];
					
					
					if(tempPiece!=null){
						if(tempPiece.rightIsJumpMove && !tempPiece.leftIsJumpMove){
							if(tempPiece.leftMoveTile!=null){
								tempPiece.leftMoveTile.Deactivate();
							}
						}

						if(tempPiece.leftIsJumpMove && !tempPiece.rightIsJumpMove){
							if(tempPiece.rightMoveTile!=null){
								tempPiece.rightMoveTile.Deactivate();
							}
						}


						if(!tempPiece.rightIsJumpMove && !tempPiece.leftIsJumpMove){
							tempPiece.Deselect();
						}
						
					}
					
				}
			}
		}

	}

	/// <summary>
	/// Returns -1 for off-board squares, 0 for an empty square, otherwise the occupying piece's
	/// player number; callers rely on these three cases being distinct.
	/// </summary>
	int GetPieceAtLocation(int _x, int _y){

		if(_x<0 || _x>=_boardManager.board_width){
			return -1;
		}
		if(_y<0 || _y>=_boardManager.board_height){
			return -1;
		}
		PlayerPiece tempPiece = AllPlayerPieces[_x,_y];

		if(tempPiece!=null){
			return tempPiece.playerNumber;
		}

		return 0;
	}



	/// <summary>
	/// Allocates a new grid and places player 1 on rows 0..player_rows-1 and player 2 on the top
	/// player_rows rows, on alternating squares.
	/// </summary>
	public void SetupPlayers(int player_rows){


		// Used only in the log line; board_width/2 is already integer division before rounding.
		int pieceCount = Mathf.RoundToInt(_boardManager.board_width/2) * player_rows;
		pieceCount *=2;

		AllPlayerPieces = new PlayerPiece[_boardManager.board_width,_boardManager.board_height];


		int totalPlayerPieces = 0;
		print("totalPlayerPieces:" + pieceCount);

		int W = _boardManager.board_width;
		int H = _boardManager.board_height;
		
		
		bool placePiece = true;
		for(int k=0;k<player_rows;k++){
			for (int i = 0; i < W; i++)
			{
				if(placePiece){
					addPlayerPiece(1,i,k);
					totalPlayerPieces++;
				}
				placePiece=!placePiece;
				
			}
			// The extra flip at each row end makes rows alternate on an even width: with W = 8,
			// row 0 gets x 0,2,4,6 and row 1 gets x 1,3,5,7.
			placePiece=!placePiece;
		}


		int twoPlayerHeight = H-player_rows;
		
		
		// Player 2's pattern starts from the colour of its first tile, so its pieces land on the
		// same tile colour as the board reports black.
		if(_boardManager.IsTileBlack(0, twoPlayerHeight)){
			placePiece = true;
		}else{
			placePiece = false;
		}
		
		for(int k=twoPlayerHeight;k<H;k++){
			for (int i = 0; i < W; i++)
			{
				if(placePiece){
					addPlayerPiece(2,i,k);
					totalPlayerPieces++;
				}
				placePiece=!placePiece;
				
			}
			placePiece=!placePiece;
		}

		

		
	}
	
	/// <summary>
	/// Creates a piece from the player's prefab, scales it to the board, parents it under this
	/// object, and records it in the grid at (_x,_y).
	/// </summary>
	PlayerPiece addPlayerPiece(int playerNumber, int _x, int _y){


		GameObject newPlayerPiece;
		int moveDir=0;
		if(playerNumber==1){
			newPlayerPiece = (GameObject)Instantiate(piece_player1);
			// Player 1 moves toward increasing y and player 2 toward decreasing y; every move
			// calculation adds this direction to y.
			moveDir=1;
		}else{
			newPlayerPiece = (GameObject)Instantiate(piece_player2);
			moveDir=-1;
		}

		newPlayerPiece.transform.localScale = new Vector3(_boardManager.boardScaling, _boardManager.boardScaling, _boardManager.boardScaling);


		newPlayerPiece.transform.parent = this.gameObject.transform;
		PlayerPiece pieceData = newPlayerPiece.GetComponent<PlayerPiece>();

		Vector3 newPosition = new Vector3(_x, 0f, _y);
		newPosition*=_boardManager.tile_spacing;
		newPosition.x-=_boardManager.boardXOffset;
		newPosition.z-=_boardManager.boardYOffset;

		
		pieceData.Setup(newPosition,_x,_y,playerNumber,moveDir);

		
		AllPlayerPieces[_x,_y]=pieceData;

		return pieceData;

	}

	

	
	


}
