/*
 * Plays checkers on AR_QualaRen through camera gaze and clicks, and checks tic-tac-toe results.
 * Helpers find tiles by board coordinates, aim the main camera at a tile so that a click acts on
 * it, and move pieces directly through PieceManager to set up positions. The checkers tests cover
 * piece counts, which pieces and tiles are offered, forced captures and multi-jumps, the AI's
 * answer and sounds, and a win followed by a restart. The tic-tac-toe tests mark tiles directly,
 * take the last tile by gaze, and read the result and the running totals.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Job 19: checkers against the AI on AR_QualaRen; the rules of checkers and of tic-tac-toe.</summary>
public class CheckersTests : PlayerTest
{
	/// <summary>
	/// Looked up on every read, so it finds the manager of the current scene after each Start.
	/// </summary>
	PieceManager Pieces { get { return Object.FindObjectOfType<PieceManager>(); } }
	/// <summary>
	/// First throws if no tile has those coordinates.
	/// </summary>
	static CheckersTile At(int x, int y) { return Object.FindObjectsOfType<CheckersTile>().First(t => t.xPos == x && t.yPos == y); }
	static void Gaze(int x, int y) { Camera.main.transform.LookAt(At(x, y).transform.position); }
	static void GazeAway() { Camera.main.transform.LookAt(new Vector3(0, 100, 1)); }

	/// <summary>Finds the marker, waits for the board and pieces, taps the instructions away.</summary>
	void StartCheckers()
	{
		Start("AR_QualaRen");
		Run("frames 2", "found Checkers", "wait 5");
	}

	/// <summary>Puts a piece on another square, as a move that takes nothing.</summary>
	void Put(int x, int y, int toX, int toY)
	{
		// Sets the selection and moves it directly, without the gaze and click steps, so tests can
		// build positions.
		Pieces.currentlySelectedPiece = Pieces.GetPieceAtPosition(x, y);
		Pieces.MoveCurrentSelectedPieceToTile(At(toX, toY));
	}

	/// <summary>
	/// One frame lets the new gaze take effect before the click, and two more frames let the click
	/// be handled.
	/// </summary>
	void Pick(int x, int y) { Gaze(x, y); Run("frames 1", "click 512 384", "frames 2"); }

	int Count(int player) { return Pieces.getPieceCount(player); }

	[Test]
	public void GazeAndClicksMoveAPieceThenTheAIAnswers()
	{
		StartCheckers();
		Assert.That(Count(1), Is.EqualTo(12));
		Assert.That(Count(2), Is.EqualTo(12));
		Run("click 512 384", "frames 2");

		// Gazes at (2,2), away, and back again. Picking (2,2) must then still offer both forward
		// diagonals, (1,3) and (3,3).
		Gaze(2, 2);
		Run("frames 1");
		GazeAway();
		Run("frames 1");
		Pick(2, 2);
		Assert.That(At(3, 3).canBeMovedTo && At(1, 3).canBeMovedTo, Is.True, "looking away and back still selects the tile");
		Pick(3, 3);
		// The AI's reply logs MOVING LEFT or MOVING RIGHT. The two move sounds belong to the
		// player's move and the AI's move.
		RunUntil(() => Lines.Contains("MOVING LEFT") || Lines.Contains("MOVING RIGHT"), 5);
		Run("wait 1");

		Assert.That(Pieces.GetPieceAtPosition(3, 3).playerNumber, Is.EqualTo(1));
		Assert.That(Pieces.GetPieceAtPosition(2, 2), Is.Null);
		Assert.That(Lines.Count(l => l.StartsWith("audio played: checker_move_")), Is.EqualTo(2));
		Assert.That(Pieces.GetPieceAtPosition(3, 3).transform.position, Is.EqualTo(At(3, 3).transform.position));
	}

	[Test]
	public void OnlyFrontPiecesMoveAndOnlyForwardOnDarkSquares()
	{
		StartCheckers();
		Pieces.highlightAvailableMovesForPlayer(1);

		// Every player-1 piece on row 2 can move, but (1,1) behind them cannot. Selecting (0,2)
		// offers only (1,3), encoded as x*10+y, which is 13.
		Assert.That(Enumerable.Range(0, 8).Where(x => Pieces.GetPieceAtPosition(x, 2) != null).All(x => Pieces.GetPieceAtPosition(x, 2).canBeMoved), Is.True);
		Assert.That(Pieces.GetPieceAtPosition(1, 1).canBeMoved, Is.False);
		Assert.That(Pieces.TryAndSelectPieceThatCanMove(1, 1), Is.False);
		Assert.That(Pieces.TryAndSelectPieceThatCanMove(0, 2), Is.True);
		Assert.That(Object.FindObjectsOfType<CheckersTile>().Where(t => t.canBeMovedTo).Select(t => t.xPos * 10 + t.yPos), Is.EquivalentTo(new[] { 13 }));
	}

	[Test]
	public void ACaptureIsForcedAndJumpsGoOnWhileTheyCan()
	{
		StartCheckers();
		Put(1, 5, 1, 3);   // O in front of X's (0,2) and (2,2)
		Put(4, 6, 1, 5);   // (4,6) free for the second jump over (3,5)
		Run("click 512 384", "frames 2");

		Assert.That(Pieces.GetPieceAtPosition(4, 2).canBeMoved, Is.False, "a piece that cannot capture may not move");
		Pick(4, 2);
		Pick(2, 2);
		Assert.That(At(0, 4).canBeMovedTo, Is.True);
		Assert.That(At(3, 3).canBeMovedTo, Is.False, "the plain move is not offered beside a capture");
		GazeAway();
		Run("frames 1", "click 512 384", "frames 2");

		// Picking (0,2) and then (2,4) jumps the piece on (1,3). The jump goes on over (3,5) to
		// (4,6), taking two pieces: player 2 is left with 10, and the take sound plays twice.
		Pick(0, 2);
		Pick(2, 4);
		RunUntil(() => Pieces.GetPieceAtPosition(4, 6) != null && !Pieces.AreThereAnyPiecesStillMoving(), 5);
		Assert.That(Pieces.GetPieceAtPosition(4, 6).playerNumber, Is.EqualTo(1));
		Assert.That(Count(2), Is.EqualTo(10));
		Assert.That(Lines.Count(l => l == "audio played: black_takes_piece on CheckersSounds"), Is.EqualTo(2));
	}

	[Test]
	public void TheAITakesWithOneSoundWhenItMustJump()
	{
		StartCheckers();
		Put(6, 2, 6, 4);
		Put(4, 2, 7, 3);   // so (5,5) cannot jump to (7,3): (7,5) must jump left over (6,4)
		Pieces.highlightAvailableMovesForPlayer(2);
		// The forced jump takes the piece moved to (6,4) and lands on (5,3). Player 1 loses one
		// piece and the take sound plays once.
		Pieces.chooseRandomMoveForAI();

		Assert.That(Pieces.GetPieceAtPosition(5, 3).playerNumber, Is.EqualTo(2));
		Assert.That(Count(1), Is.EqualTo(11));
		Assert.That(Lines.Count(l => l == "audio played: red_takes_piece on CheckersSounds"), Is.EqualTo(1));
	}

	[Test]
	public void ReachingTheFarRowWinsAndAClickStartsAgain()
	{
		StartCheckers();
		// The first two Puts clear (7,7) and (6,6). The third places a player-1 piece on (6,6), so
		// it can step onto (7,7) in the far row.
		Put(7, 7, 7, 4);
		Put(6, 6, 3, 4);
		Put(2, 2, 6, 6);
		Run("click 512 384", "frames 2");
		Pick(6, 6);
		Pick(7, 7);
		RunUntil(() => Lines.Contains("GAME HAS BEEN WON BY PLAYER 1"), 3);

		Assert.That(Lines, Has.Member("audio played: red_wins on CheckersSounds"));
		// After the win, a click and six seconds restore 12 pieces each and clear gameHasBeenWon.
		Run("wait 4", "click 512 384", "wait 6");
		Assert.That(Count(1), Is.EqualTo(12));
		Assert.That(Count(2), Is.EqualTo(12));
		Assert.That(Pieces.gameHasBeenWon, Is.False);
	}
}

/// <summary>Job 20's rules: tic-tac-toe's lines, a draw and the running totals.</summary>
public class TicTacToeRulesTests : PlayerTest
{
	/// <summary>
	/// Sorted by tileID, so an index into the array is a tile ID, as PlayTo and the assertions use
	/// it.
	/// </summary>
	static Tile[] Tiles { get { return Object.FindObjectsOfType<Tile>().OrderBy(t => t.tileID).ToArray(); } }
	TicTacToeController Game { get { return Object.FindObjectOfType<TicTacToeController>(); } }

	void StartRound()
	{
		Start("AR_QualaRen");
		Run("frames 2", "found TicTacToe", "wait 3", "click 500 400", "wait 3");
	}

	/// <summary>Marks the given tiles (1 for X, 2 for O), then X takes the last one by gaze and click.</summary>
	void PlayTo(int last, params int[] marks)
	{
		// marks[i] is the owner of tile i, and 0 leaves the tile empty.
		for (int i = 0; i < marks.Length; i++) if (marks[i] > 0) Tiles[i].markasPlayer(marks[i]);
		Camera.main.transform.LookAt(Tiles[last].transform.position);
		Run("click 500 400", "wait 1");
	}

	[Test]
	public void ALineOfXWinsAndItsTilesAreMarked()
	{
		StartRound();
		// O holds 1 and 3 here. Only 0, 4 and 8 must show the X solved marker, and O's tile 1 must
		// show neither marker.
		PlayTo(8, 1, 2, 0, 2, 1);   // X on 0 and 4, X takes 8: the diagonal
		Assert.That(Game.finalScoreText.text, Is.EqualTo("X won the game!"));
		Assert.That(new[] { 0, 4, 8 }.All(i => Tiles[i].XsolvedMarker.activeSelf), Is.True);
		Assert.That(Tiles[1].OsolvedMarker.activeSelf || Tiles[1].XsolvedMarker.activeSelf, Is.False);
		Assert.That(Game.player1PointsText.text, Is.EqualTo("1"));
	}

	[Test]
	public void AFullBoardWithoutALineIsADrawAndTheTotalsRunOn()
	{
		StartRound();
		// X O X / X O O / O X _ : X takes 8 and no line is made
		PlayTo(8, 1, 2, 1, 1, 2, 2, 2, 1);
		Assert.That(Game.finalScoreText.text, Is.EqualTo("The game is a draw!"));
		// Joining both totals into 00 shows that neither player scored for the draw.
		Assert.That(Game.player1PointsText.text + Game.player2PointsText.text, Is.EqualTo("00"));

		Run("click 500 400", "wait 3");
		// A click starts a new round. X on 0 and 1, then X taking 2, completes the top row, so
		// player 1's total becomes 1 for this single win.
		PlayTo(2, 1, 1);   // a new round: X takes 2 after 0 and 1
		Assert.That(Game.finalScoreText.text, Is.EqualTo("X won the game!"));
		Assert.That(Game.player1PointsText.text, Is.EqualTo("1"));
	}
}
