// The seven AR games of AR_QualaRen: each game's prefab under its Resources path, its sounds, its
// marker, and the scene objects the games look up by name.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] ARGameSounds = { "affirm", "Whoosh", "swish", "crowdcheer", "basketballbounce" };

	static T Game<T>(GameObject root, string gameName, string marker) where T : TECARGame
	{
		T game = root.AddComponent<T>();
		game.gameName = gameName;
		game.gameMarker = marker;
		game.skin = GamesSkin();
		game.instructionsTex = Assets.Blank(marker + "Instructions");
		return game;
	}

	static AnimationSequenceManager Clips(GameObject root, params string[] namesAndLengths)
	{
		AnimationSequenceManager sequence = root.AddComponent<AnimationSequenceManager>();
		for (int i = 0; i < namesAndLengths.Length; i += 2)
			root.animation.AddClip(new AnimationClip(namesAndLengths[i], float.Parse(namesAndLengths[i + 1], System.Globalization.CultureInfo.InvariantCulture)), namesAndLengths[i]);
		root.animation.playAutomatically = false;
		return sequence;
	}

	static GameObject Collider(GameObject parent, string name, Vector3 localPosition, params System.Type[] components)
	{
		GameObject go = Child(parent, name, components);
		go.AddComponent<BoxCollider>();
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Basketball()
	{
		GameObject root = new GameObject("BasketballGame");
		ZALDEFENBasketball_App game = Game<ZALDEFENBasketball_App>(root, "4", "Basketball");
		game.BasketballAnimation = Clips(root, "opening", "1", "circle", "1", "Circle", "1");
		game.textMesh = Child(root, "Timer", typeof(TextMesh)).GetComponent<TextMesh>();
		game.MoveableObjects = new System.Collections.Generic.List<GameObject>();
		game.BallCheck1 = Collider(root, "HoopCheck1", new Vector3(0, 5, 0), typeof(BallHoopCheck)).GetComponent<BallHoopCheck>();
		game.BallCheck2 = Collider(root, "HoopCheck2", new Vector3(0, 4, 0), typeof(BallHoopCheck)).GetComponent<BallHoopCheck>();
		Collider(root, "Kill", new Vector3(0, -1, 0));
		game.basketball = new GameObject("Basketball", typeof(SphereCollider), typeof(MeshRenderer), typeof(BasketballBall));
		return root;
	}

	static void QualaRenGames()
	{
		Host.Asset("Games/Basketball", () => Host.Prefab(Basketball));
		foreach (string sound in ARGameSounds) { string s = sound; Host.Asset("Sounds/" + s, () => new AudioClip(s, 1f)); }

		Transform arCamera = GameObject.Find("ARCamera").transform;
		Child(arCamera.gameObject, "BasketballSpawnPos").transform.localPosition = new Vector3(0, 0, 5);

		Marker("Basketball", "Games/Basketball");
	}
}
