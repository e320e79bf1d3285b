// The AR_QualaRen scene: an image target per game, each spawning its game prefab when found, and the
// game host with its services; the games' prefabs and sounds under the paths the scripts load.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Clip names registered under "Sounds/" in QualaRen; "kick_0", "kick_1", "cheer_0", "cheer_1",
	/// "bounce_0" and "bounce_1" are the names AudioClips builds for the shoot-out's kick, goal and
	/// bounce clips.
	/// </summary>
	static readonly string[] GameSounds = { "cross_drop", "CrowdLoop", "cheer4", "cheer_0", "cheer_1", "kick_0", "kick_1", "bounce_0", "bounce_1", "whistlePitchUp", "boo" };

	internal static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// Setting transform.parent keeps the child's world position, so the local position is
		// reset next to put the child at the parent's origin; Collider and other callers move it
		// afterwards where needed.
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>Makes a child of the script's object for each name, and sets the script's field named before it to the child.</summary>
	static void Children(MonoBehaviour script, params string[] fieldsAndNames)
	{
		// Reads the array as field-name, object-name pairs, stepping by two. An odd count fails on
		// the missing name, and a name GetField cannot find as a public instance field gives null
		// and fails at SetValue. For example "tileHolder", "TileHolder" sets tileHolder to a new
		// child named TileHolder.
		for (int i = 0; i < fieldsAndNames.Length; i += 2)
			script.GetType().GetField(fieldsAndNames[i]).SetValue(script, Child(script.gameObject, fieldsAndNames[i + 1]));
	}

	/// <summary>The games' skin: the styles QualaRenGUI draws with, each with a blank background.</summary>
	static GUISkin GamesSkin()
	{
		GUISkin skin = Assets.Skin();
		string[] styles = { "Timer", "TextRight", "Text", "CrossHair", "GameComplete", "Blue", "Close", "Submit" };
		// Makes one style per name, so each can be found by name in customStyles, with the texture
		// Assets.Blank returns for that same name as its normal background.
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
		// The path must equal one registered with Host.Asset, as each Marker call pairs a
		// trackable with a "Games/..." path registered earlier in the same scene.
		instantiater.pathToResource = gamePath;
	}

	static GameObject TicTacToe()
	{
		GameObject game = new GameObject("TicTacToe");
		TicTacToeController controller = game.AddComponent<TicTacToeController>();
		// Must run before the label lines below, which parent their labels to the turnAnnouncer,
		// gameOverUI and inGameUI children set here; Child would fail on a null parent otherwise.
		Children(controller, "tileHolder", "TileHolder", "aimer", "Aimer", "startUpUI", "StartUpUI", "inGameUI", "InGameUI", "gameOverUI", "GameOverUI",
			"turnAnnouncer", "TurnAnnouncer", "endGameEffect", "EndGameEffect");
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
		// Sets six children, from X to InvalidHighlight, each into the field named before it.
		Children(script, "xObject", "X", "oObject", "O", "XsolvedMarker", "XSolved", "OsolvedMarker", "OSolved", "_highLighter", "Highlight", "_invalidHighLighter", "InvalidHighlight");
		return tile;
	}

	static AudioClip[] AudioClips(string prefix, int count)
	{
		var clips = new AudioClip[count];
		// Numbers the clips from zero: AudioClips("kick_", 2) gives clips named "kick_0" and
		// "kick_1". A count of zero gives an empty array.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + i);
		return clips;
	}

	/// <summary>The penalty shoot-out: the goal with its net trigger, the penalty line, the power bar and the door animation.</summary>
	static GameObject Shootout()
	{
		GameObject game = new GameObject("Shootout");
		Controller controller = game.AddComponent<Controller>();
		controller.ballHolder = Child(game, "BallHolder");
		controller.marker = game;
		controller.penaltyLine = Child(game, "PenaltyLine", typeof(MeshRenderer));
		// The line sits 8 units back on z, 10 units from the net placed at z 2 further down, and
		// is scaled to 0.8 on x.
		controller.penaltyLine.transform.localPosition = new Vector3(0, 0, -8);
		controller.penaltyLine.transform.localScale = new Vector3(0.8f, 1, 1);
		controller.powerBarHolder = Child(game, "PowerBar");
		controller.powerBarScript = controller.powerBarHolder.AddComponent<PowerBar>();
		controller.powerBarScript.powerBarMeter = Child(controller.powerBarHolder, "Meter");
		controller.startUpUI = Child(game, "StartUpUI");
		controller.inGameUI = Child(game, "InGameUI");
		controller.gameOverUI = Child(game, "GameOverUI");
		controller.finalScoreText = Child(controller.gameOverUI, "FinalScore", typeof(UILabel)).GetComponent<UILabel>();
		controller.endGameConfetti = Child(game, "Confetti");
		controller.kickSounds = AudioClips("kick_", 2);
		controller.goalSounds = AudioClips("cheer_", 2);
		controller.InstructionsTex = Assets.Blank("ShootoutInstructions");
		GameObject door = Child(game, "Door", typeof(Animation));
		door.GetComponent<Animation>().AddClip(new AnimationClip("Take 001", 1.5f), "Take 001");
		controller.doorAnimation = door.AddComponent<AnimationSequenceManager>();
		controller._goalScoredEffect = Child(game, "GoalEffects").AddComponent<GoalScoreEffect>();
		controller._goalScoredEffect.goalEffect1 = Child(controller._goalScoredEffect.gameObject, "Effect1", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		controller._goalScoredEffect.goalEffect2 = Child(controller._goalScoredEffect.gameObject, "Effect2", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		GameObject net = Child(game, "Net", typeof(BoxCollider));
		// A trigger, so the ball passes into the net and raises trigger events instead of bouncing
		// off it; the net sits 1 up and 2 forward of the game's origin.
		net.GetComponent<BoxCollider>().isTrigger = true;
		net.transform.localPosition = new Vector3(0, 1, 2);
		net.AddComponent<NetScript>()._controllerScript = controller;
		return game;
	}

	static GameObject SoccerBall()
	{
		GameObject ball = new GameObject("Ball", typeof(SphereCollider), typeof(MeshRenderer), typeof(TrailRenderer));
		ball.tag = "Ball";
		BallScript script = ball.AddComponent<BallScript>();
		script._trail = ball.GetComponent<TrailRenderer>();
		script.ballShadow = Child(ball, "Shadow", typeof(MeshRenderer));
		script.pointingArrow = Child(ball, "Arrow");
		script.ballBounceSounds = AudioClips("bounce_", 2);
		return ball;
	}

	[Scene("AR_QualaRen")]
	static void QualaRen()
	{
		// Each path is handed a lambda, so building the prefab is left to Host rather than done
		// here; "Games/TicTacToe" and "Games/Shootout" are the paths the two Marker calls at the
		// end name.
		Host.Asset("Games/TicTacToe", () => Host.Prefab(TicTacToe));
		Host.Asset("Tile", () => Host.Prefab(TicTacToeTile));
		Host.Asset("Games/Shootout", () => Host.Prefab(Shootout));
		Host.Asset("Ball", () => Host.Prefab(SoccerBall));
		Host.Asset("GoalMessage", () => Host.Prefab(() => new GameObject("GoalMessage", typeof(GoalMessageScript))));
		Host.Asset("BallDeath", () => Host.Prefab(() => new GameObject("BallDeath", typeof(BallDeathScript))));
		// Copies the loop variable into s so each deferred lambda keeps its own clip name; before
		// C# 5 all iterations share one foreach variable. Each clip goes under "Sounds/", the
		// folder SoundManager is given below.
		foreach (string sound in GameSounds) { string s = sound; Host.Asset("Sounds/" + s, () => new AudioClip(s, 1f)); }

		GameObject arCamera = MainCamera();
		// QualaRenGames finds the camera by this exact name to hang spawn points on it, so
		// renaming it breaks that lookup.
		arCamera.name = "ARCamera";
		arCamera.transform.position = new Vector3(0, 40, 0);
		// Places the camera 40 units up and turns it 90 degrees about x, so it looks straight down
		// the y axis.
		arCamera.transform.rotation = Quaternion.Euler(90, 0, 0);

		Database();
		GameObject host = new GameObject("GameHost");
		host.AddComponent<AppSaver>().projectName = "QualaRen";
		SoundManager sounds = host.AddComponent<SoundManager>();
		sounds._ResourceFolderPath = "Sounds";
		sounds._SoundObject = Host.Prefab(() => new GameObject("Sound", typeof(Sound)));
		host.AddComponent<QualaRen_PhysicsManager>();
		host.AddComponent<QualaRenGUI>().QualaRenSkin = GamesSkin();
		SceneQuitter quitter = host.AddComponent<SceneQuitter>();
		quitter.QuitButton.alignment = Align(0, 1, 0.1f, 0.1f, 0, 1, DI_GUI.RatioType.YScaleDominant);
		quitter.QuitButton.texture = Assets.Blank("Quit");
		host.AddComponent<TGameModuleDeactivator>();
		TECARGameModuleManager manager = host.AddComponent<TECARGameModuleManager>();
		manager.quitter = quitter;
		manager.sceneARCamera = arCamera.GetComponent<Camera>();
		manager.triggerTex = Assets.Blank("FindTheMarker");
		manager.skin = GamesSkin();

		Marker("TicTacToe", "Games/TicTacToe");
		Marker("Shootout", "Games/Shootout");
		CheckersGame();
		// Must stay after the camera is renamed to "ARCamera", since QualaRenGames looks it up by
		// that name; it then calls QualaRenVideo, so the three files build the scene as one chain.
		QualaRenGames();
	}
}
