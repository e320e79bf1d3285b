// The AR_QualaRen scene: an image target per game, each spawning its game prefab when found, and the
// game host with its services; the games' prefabs and sounds under the paths the scripts load.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] GameSounds = { "cross_drop", "circle_drop", "win", "lose", "draw", "kick", "goal", "boo", "whistle", "crowd", "piece_move", "piece_taken", "red_taken", "blue_taken", "game_over" };

	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>The games' skin: the styles QualaRenGUI draws with, each with a blank background.</summary>
	static GUISkin GamesSkin()
	{
		GUISkin skin = Assets.Skin();
		string[] styles = { "Timer", "TextRight", "Text", "CrossHair", "GameComplete", "Blue", "Close", "Submit" };
		skin.customStyles = System.Array.ConvertAll(styles, n => new GUIStyle { name = n, normal = new GUIStyleState { background = Assets.Blank(n) } });
		return skin;
	}

	static void Marker(string trackable, string gamePath)
	{
		GameObject marker = new GameObject(trackable + "Target");
		marker.AddComponent<ImageTargetBehaviour>().mTrackableName = trackable;
		marker.AddComponent<TECARGameTrackableEventHandler>();
		ZALDEFENAppInstantiater instantiater = marker.AddComponent<ZALDEFENAppInstantiater>();
		instantiater.markerName = trackable;
		instantiater.pathToResource = gamePath;
	}

	static GameObject TicTacToe()
	{
		GameObject game = new GameObject("TicTacToe");
		TicTacToeController controller = game.AddComponent<TicTacToeController>();
		controller.tileHolder = Child(game, "TileHolder");
		controller.aimer = Child(game, "Aimer");
		controller.startUpUI = Child(game, "StartUpUI");
		controller.inGameUI = Child(game, "InGameUI");
		controller.gameOverUI = Child(game, "GameOverUI");
		controller.turnAnnouncer = Child(game, "TurnAnnouncer");
		controller.endGameEffect = Child(game, "EndGameEffect");
		controller.turnAnnouncerTextField = Child(controller.turnAnnouncer, "Text", typeof(UILabel)).GetComponent<UILabel>();
		controller.finalScoreText = Child(controller.gameOverUI, "FinalScore", typeof(UILabel)).GetComponent<UILabel>();
		controller.player1PointsText = Child(controller.inGameUI, "Player1Points", typeof(UILabel)).GetComponent<UILabel>();
		controller.player2PointsText = Child(controller.inGameUI, "Player2Points", typeof(UILabel)).GetComponent<UILabel>();
		controller.gameOverSound = new AudioClip("game_over");
		controller.InstructionsTex = Assets.Blank("TicTacToeInstructions");
		return game;
	}

	static GameObject TicTacToeTile()
	{
		GameObject tile = new GameObject("Tile", typeof(BoxCollider), typeof(MeshRenderer));
		tile.GetComponent<BoxCollider>().size = new Vector3(5, 0.5f, 5);
		Tile script = tile.AddComponent<Tile>();
		script.xObject = Child(tile, "X");
		script.oObject = Child(tile, "O");
		script.XsolvedMarker = Child(tile, "XSolved");
		script.OsolvedMarker = Child(tile, "OSolved");
		script._highLighter = Child(tile, "Highlight");
		script._invalidHighLighter = Child(tile, "InvalidHighlight");
		return tile;
	}

	[Scene("AR_QualaRen")]
	static void QualaRen()
	{
		Host.Asset("Games/TicTacToe", () => Host.Prefab(TicTacToe));
		Host.Asset("Tile", () => Host.Prefab(TicTacToeTile));
		foreach (string sound in GameSounds) { string s = sound; Host.Asset("Sounds/" + s, () => new AudioClip(s, 1f)); }

		GameObject arCamera = MainCamera();
		arCamera.name = "ARCamera";
		arCamera.transform.position = new Vector3(0, 40, 0);
		arCamera.transform.rotation = Quaternion.Euler(90, 0, 0);

		GameObject host = new GameObject("GameHost");
		host.AddComponent<AppSaver>().projectName = "QualaRen";
		SoundManager sounds = host.AddComponent<SoundManager>();
		sounds._ResourceFolderPath = "Sounds";
		sounds._SoundObject = Host.Prefab(() => new GameObject("Sound", typeof(Sound)));
		host.AddComponent<QualaRen_PhysicsManager>();
		host.AddComponent<QualaRenGUI>().QualaRenSkin = GamesSkin();
		SceneQuitter quitter = host.AddComponent<SceneQuitter>();
		quitter.QuitButton.alignment = Align(1, 1, 0.1f, 0.1f, 1, 1, DI_GUI.RatioType.YScaleDominant);
		quitter.QuitButton.texture = Assets.Blank("Quit");
		host.AddComponent<TGameModuleDeactivator>();
		TECARGameModuleManager manager = host.AddComponent<TECARGameModuleManager>();
		manager.quitter = quitter;
		manager.sceneARCamera = arCamera.GetComponent<Camera>();
		manager.triggerTex = Assets.Blank("FindTheMarker");
		manager.skin = GamesSkin();

		Marker("TicTacToe", "Games/TicTacToe");
		QualaRenGames();
	}
}
