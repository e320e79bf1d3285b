// Checkers in AR_QualaRen: the game prefab (controller, gaze camera controller, board, pieces, sounds)
// with its tile, piece and taken-piece prefabs, and its marker. The board is built at boardScaling 0.2
// (tiles 2.5 apart), so it spans 20 units under the AR camera.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The tile's collider is flattened to 0.1 high, and its two highlight children are handed to
	/// CheckersTile.
	/// </summary>
	static GameObject CheckersTilePrefab(bool black)
	{
		GameObject tile = new GameObject(black ? "BlackTile" : "WhiteTile", typeof(BoxCollider), typeof(MeshRenderer));
		tile.GetComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
		CheckersTile script = tile.AddComponent<CheckersTile>();
		script.AvailableMoveHighlight = Child(tile, "AvailableMove");
		script.SelectedHighlight = Child(tile, "Selected");
		return tile;
	}

	/// <summary>
	/// One death prefab is made per player. The "explode" clip waits to be played, the same
	/// Animation is handed to CheckerDeathAnimation, and the object's AudioSource plays the
	/// explosion sound.
	/// </summary>
	static GameObject CheckerDeath(int player)
	{
		GameObject death = new GameObject("CheckerDeath" + player, typeof(Animation), typeof(AudioSource));
		death.animation.AddClip(new AnimationClip("explode", 1f), "explode");
		death.animation.playAutomatically = false;
		death.AddComponent<CheckerDeathAnimation>()._animation = death.animation;
		DyingCheckerPiece dying = death.AddComponent<DyingCheckerPiece>();
		dying._audioSource = death.GetComponent<AudioSource>();
		dying.explosionSound = new AudioClip("checker_explosion");
		return death;
	}

	static GameObject CheckerPiece(int player)
	{
		GameObject piece = new GameObject("Piece" + player);
		PlayerPiece script = piece.AddComponent<PlayerPiece>();
		// The Animation lives on the Model child, not the piece root, and "drop_in" is added there
		// without autoplay.
		script.checkerPiece = Child(piece, "Model", typeof(MeshRenderer), typeof(Animation));
		script._animation = script.checkerPiece.animation;
		script._animation.AddClip(new AnimationClip("drop_in", 0.5f), "drop_in");
		script._animation.playAutomatically = false;
		script.highlightObject = Child(piece, "Movable");
		script.selectedObject = Child(piece, "Selected");
		// Every piece prefab refers to both players' death prefabs.
		script.player1Death = Host.Prefab(() => CheckerDeath(1));
		script.player2Death = Host.Prefab(() => CheckerDeath(2));
		return piece;
	}

	/// <summary>
	/// The controller and gaze camera controller sit on the root, while board, sounds and pieces
	/// are children. The controller is given a reference to each of their managers.
	/// </summary>
	static GameObject Checkers()
	{
		GameObject game = new GameObject("Checkers");
		Checkers_Controller controller = game.AddComponent<Checkers_Controller>();
		controller.AIEnabled = true;
		controller.instructionsTex = Assets.Blank("CheckersInstructions");
		CheckersCameraController gaze = game.AddComponent<CheckersCameraController>();
		gaze._cursorObject = Child(game, "Cursor");
		controller._cameraController = gaze;

		GameObject board = Child(game, "Board", typeof(Animation));
		board.animation.AddClip(new AnimationClip("Take 001", 1f), "Take 001");
		board.animation.playAutomatically = false;
		controller.sequencer = board.AddComponent<AnimationSequenceManager>();
		BoardManager boardManager = board.AddComponent<BoardManager>();
		boardManager.boardScaling = 0.2f;
		boardManager.boardModel = Child(board, "BoardModel", typeof(MeshRenderer));
		boardManager.boardTile_black = Host.Prefab(() => CheckersTilePrefab(true));
		boardManager.boardTile_white = Host.Prefab(() => CheckersTilePrefab(false));
		controller._boardManager = boardManager;

		CheckersSoundManager sounds = Child(game, "CheckersSounds", typeof(AudioSource)).AddComponent<CheckersSoundManager>();
		// The move sounds come from AudioClips with the prefix "checker_move_" and a count of 2.
		sounds.moveSounds = AudioClips("checker_move_", 2);
		sounds.redTakesPiece = new AudioClip("red_takes_piece");
		sounds.blackTakesPiece = new AudioClip("black_takes_piece");
		sounds.redWinsGame = new AudioClip("red_wins");
		sounds.blackWinsGame = new AudioClip("black_wins");
		controller._soundManager = sounds;

		PieceManager pieces = Child(game, "Pieces").AddComponent<PieceManager>();
		// The piece manager shares the same board and sound managers that the controller holds.
		pieces._boardManager = boardManager;
		pieces._soundManager = sounds;
		pieces.piece_player1 = Host.Prefab(() => CheckerPiece(1));
		pieces.piece_player2 = Host.Prefab(() => CheckerPiece(2));
		controller._pieceManager = pieces;
		return game;
	}

	static void CheckersGame()
	{
		Host.Asset("Games/Checkers", () => Host.Prefab(Checkers));
		// Marker is passed the same path the game prefab was just registered under.
		Marker("Checkers", "Games/Checkers");
	}
}
