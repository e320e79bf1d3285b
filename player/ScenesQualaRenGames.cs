// The seven AR games of AR_QualaRen: each game's prefab under its Resources path, its sounds, its
// marker, and the scene objects the games look up by name.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registered under "Sounds/" by QualaRenGames, in the same folder as the tic-tac-toe and
	/// shoot-out clips.
	/// </summary>
	static readonly string[] ARGameSounds = { "affirm", "Whoosh", "swish", "crowdcheer", "basketballbounce", "daveyjones", "kraken", "sailer", "canon", "ship_crash", "argh", "Whoosh2", "circus", "woodhit", "whack", "molehit_1", "forest", "growl1", "growl2", "footstep1", "footstep2", "roar_zzzz", "roar22", "roar3" };

	/// <summary>
	/// Adds the game component and fills its shared fields; the instructions texture is named after
	/// the marker, e.g. "Basketball" gives "BasketballInstructions".
	/// </summary>
	static T Game<T>(GameObject root, string gameName, string marker) where T : TECARGame
	{
		T game = root.AddComponent<T>();
		game.gameName = gameName;
		game.gameMarker = marker;
		game.skin = GamesSkin();
		game.instructionsTex = Assets.Blank(marker + "Instructions");
		return game;
	}

	/// <summary>Adds the named clips with their lengths (idles loop) to the object's Animation, made if missing; none plays on its own.</summary>
	static Animation Clips(GameObject go, params object[] nameLengthPairs)
	{
		// Reuses the Animation already on objects made with typeof(Animation), as in Pirate and
		// WhackAMole, and adds one otherwise.
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		// Takes the arguments as name, length pairs; each length must be a boxed float such as 1f,
		// since an int such as 1 fails the float cast below.
		for (int i = 0; i < nameLengthPairs.Length; i += 2)
		{
			string name = (string)nameLengthPairs[i];
			AnimationClip clip = new AnimationClip(name, (float)nameLengthPairs[i + 1]);
			// Only names ending in "Idle", such as the ground's "TileIdle" and the buttons'
			// "Idle", are set to loop.
			if (name.EndsWith("Idle")) clip.wrapMode = WrapMode.Loop;
			anim.AddClip(clip, name);
		}
		anim.playAutomatically = false;
		return anim;
	}

	/// <summary>The clips, and the sequence manager that plays them.</summary>
	static AnimationSequenceManager Sequence(GameObject root, params object[] nameLengthPairs)
	{
		// Puts the clips on first, so the manager is added to an object that already holds its
		// Animation and clips.
		Clips(root, nameLengthPairs);
		return root.AddComponent<AnimationSequenceManager>();
	}

	static GameObject Collider(GameObject parent, string name, Vector3 localPosition, params System.Type[] components)
	{
		GameObject go = Child(parent, name, components);
		// Adds the collider after the given components and then sets the position, replacing the
		// zero that Child gives.
		go.AddComponent<BoxCollider>();
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Basketball()
	{
		GameObject root = new GameObject("BasketballGame");
		ZALDEFENBasketball_App game = Game<ZALDEFENBasketball_App>(root, "4", "Basketball");
		game.BasketballAnimation = Sequence(root, "opening", 1f, "circle", 1f, "Circle", 1f);
		game.textMesh = Child(root, "Timer", typeof(TextMesh)).GetComponent<TextMesh>();
		game.MoveableObjects = new System.Collections.Generic.List<GameObject>();
		// Two checks one unit apart vertically, at heights 5 and 4 above the game's origin.
		game.BallCheck1 = Collider(root, "HoopCheck1", new Vector3(0, 5, 0), typeof(BallHoopCheck)).GetComponent<BallHoopCheck>();
		game.BallCheck2 = Collider(root, "HoopCheck2", new Vector3(0, 4, 0), typeof(BallHoopCheck)).GetComponent<BallHoopCheck>();
		Collider(root, "Kill", new Vector3(0, -1, 0));
		game.basketball = new GameObject("Basketball", typeof(SphereCollider), typeof(MeshRenderer), typeof(BasketballBall));
		return root;
	}

	static GameObject Effect(string name)
	{
		return new GameObject(name, typeof(ParticleSystem));
	}

	static GameObject Pirate()
	{
		GameObject root = new GameObject("PirateGame");
		ZALDEFENPirateShootout_App game = Game<ZALDEFENPirateShootout_App>(root, "2", "Pirate");
		// The Ships child already has an Animation, so Clips adds its 10-second clip to that one
		// rather than making another.
		game.ShipsAnim = Sequence(Child(root, "Ships", typeof(Animation)), "Take 001", 10f);
		game.UnfoldAnim = Sequence(Child(root, "Unfold", typeof(Animation)), "Take 001", 1f);
		game.gameShips = new System.Collections.Generic.List<PirateShip>();
		// One particle object, made at the scene root and given to both ships.
		GameObject sinking = Effect("Sinking");
		for (int i = 1; i <= 2; i++)
		{
			GameObject holder = Child(game.ShipsAnim.gameObject, "ShipHolder" + i);
			// x = i*4-6 puts the holders at -2 and 2, both 6 ahead on z.
			holder.transform.localPosition = new Vector3(i * 4 - 6, 0, 6);
			Collider(holder, "ship" + i, Vector3.zero, typeof(PirateShip)).GetComponent<PirateShip>().SinkingParticles = sinking;
		}
		Collider(root, "Water", new Vector3(0, -1, 0));
		return root;
	}

	static GameObject PirateCannon()
	{
		GameObject root = new GameObject("Pirate Cannon");
		PirateCannon cannon = root.AddComponent<PirateCannon>();
		cannon.muzzlePoint = Child(root, "Muzzle");
		cannon.muzzleParticle = Child(root, "MuzzleFlash", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		cannon.targetRet = Child(root, "Target");
		cannon.projectile = new GameObject("CannonBall", typeof(SphereCollider), typeof(Rigidbody), typeof(PirateCannonBall));
		PirateCannonBall ball = cannon.projectile.GetComponent<PirateCannonBall>();
		ball.hitParticle = Effect("Sparks");
		ball.missParticleWater = Effect("Splash");
		return root;
	}

	static GameObject TargetRange()
	{
		GameObject root = new GameObject("TargetRangeGame");
		ZALDEFENTargetPractice_App game = Game<ZALDEFENTargetPractice_App>(root, "5", "TargetRange");
		game.GameAnim = Sequence(root, "Take 001", 1f);
		// Reads the Animation that Sequence put on root just above, so the two must keep this
		// order.
		game.anim = root.animation;
		game.TimeUntilGameEnds = 30;
		game.baseBall = new GameObject("Baseball", typeof(SphereCollider), typeof(Rigidbody), typeof(MeshRenderer), typeof(RangeBaseball));
		game.baseBall.GetComponent<RangeBaseball>().TimeToDie = 2;
		// x = i*3-6 places the three targets at -3, 0 and 3, each 4 units ahead on z.
		for (int i = 1; i <= 3; i++) Collider(root, "Target" + i, new Vector3(i * 3 - 6, 0, 4), typeof(RangeTarget));
		return root;
	}

	static GameObject WhackAMole()
	{
		GameObject root = new GameObject("WhackAMoleGame");
		ZALDEFENWhackAMole_App game = Game<ZALDEFENWhackAMole_App>(root, "3", "Moles");
		game.timeTillGameOver = 60;
		// A 20 by 1 by 20 collider centred half a unit down, so its top face lies at y 0, where
		// the spawns sit.
		Collider(root, "Ground", new Vector3(0, -0.5f, 0)).GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		game.spawnList = new System.Collections.Generic.List<ZALDEFENMoleSpawn>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject spawn = Child(root, "MoleSpawn" + i, typeof(ZALDEFENMoleSpawn));
			spawn.transform.localPosition = new Vector3(i * 3 - 6, 0, 0);
			game.spawnList.Add(spawn.GetComponent<ZALDEFENMoleSpawn>());
		}

		game.mole = new GameObject("Mole", typeof(BoxCollider), typeof(ZALDEFENMole));
		game.mole.tag = "Mole";
		ZALDEFENMole mole = game.mole.GetComponent<ZALDEFENMole>();
		mole.moleAnimator = Child(game.mole, "MoleModel", typeof(Animation)).GetComponent<Animation>();
		// Puts the clips on the model's own Animation, the one held in moleAnimator.
		Sequence(mole.moleAnimator.gameObject, "mole_popup", 0.5f, "hit", 0.5f, "miss", 0.5f);
		mole.stars = Child(game.mole, "Stars", typeof(MeshRenderer));

		game.hammer = new GameObject("Hammer");
		Child(game.hammer, "HammerHead", typeof(BoxCollider), typeof(MeshRenderer), typeof(ZALDEFENHammer));
		return root;
	}

	static GameObject Dinosaur()
	{
		GameObject root = new GameObject("DinosaurGame");
		ZALDEFENDinosaur_App game = Game<ZALDEFENDinosaur_App>(root, "6", "Dinosaur");
		game.AnimationSequence = Sequence(root, "DinosaurPlaySequence", 18f);
		game.RockWall = Child(root, "marker_geo_wall");
		string[] wall = { "rock1", "dino_head", "rock2" };
		for (int i = 0; i < wall.Length; i++)
		{
			// x = i*2-2 gives -2, 0 and 2, and the scale below grows with the index, so rock1,
			// dino_head and rock2 are sized 1, 2 and 3.
			GameObject piece = Collider(game.RockWall, wall[i], new Vector3(i * 2 - 2, 0, 0), typeof(Rigidbody), typeof(ZALDEFENSleepOnAwake));
			piece.transform.localScale = Vector3.one * (i + 1);
		}
		game.capsuleStartPos = Child(root, "CapsuleStart");
		game.capsuleStartPos.transform.localPosition = new Vector3(0, 0, -5);
		game.capsule = Child(root, "Capsule", typeof(ZALDEFENCapsuleShooter)).GetComponent<ZALDEFENCapsuleShooter>();
		// Starts at the same point as capsuleStartPos, 5 units back on z.
		game.capsule.transform.localPosition = new Vector3(0, 0, -5);
		game.capsule.force = 0.01f;
		game.cracker = Child(root, "ScreenCrack", typeof(ZALDEFENScreenCrack)).GetComponent<ZALDEFENScreenCrack>();
		game.cracker.glass1 = Assets.Blank("glass1");
		game.cracker.glass2 = Assets.Blank("glass2");
		game.cracker.glass3 = Assets.Blank("glass3");
		return root;
	}

	static void QualaRenGames()
	{
		Host.Asset("Games/Basketball", () => Host.Prefab(Basketball));
		Host.Asset("Games/Pirate", () => Host.Prefab(Pirate));
		// The cannon is registered under its own path and has no marker of its own.
		Host.Asset("Apps/QualaRen/Modules/Pirate Cannon", () => Host.Prefab(PirateCannon));
		Host.Asset("Games/TargetRange", () => Host.Prefab(TargetRange));
		Host.Asset("Games/WhackAMole", () => Host.Prefab(WhackAMole));
		Host.Asset("Games/Dinosaur", () => Host.Prefab(Dinosaur));
		foreach (string sound in ARGameSounds) { string s = sound; Host.Asset("Sounds/" + s, () => new AudioClip(s, 1f)); }

		// Finds the camera QualaRen renamed "ARCamera"; if it were missing, Find would return null
		// and .transform would throw.
		Transform arCamera = GameObject.Find("ARCamera").transform;
		// As a child of the camera, this point sits 5 units along the camera's forward axis and
		// moves with it.
		Child(arCamera.gameObject, "BasketballSpawnPos").transform.localPosition = new Vector3(0, 0, 5);

		// Sits 2 below and 3 ahead in the camera's own space.
		Child(arCamera.gameObject, "PirateCannonSpawner").transform.localPosition = new Vector3(0, -2, 3);

		Marker("Basketball", "Games/Basketball");
		Marker("Pirate", "Games/Pirate");
		Marker("TargetRange", "Games/TargetRange");
		// The trackable "Moles" matches the gameMarker the WhackAMole game is given, while its
		// asset path says WhackAMole.
		Marker("Moles", "Games/WhackAMole");
		Marker("Dinosaur", "Games/Dinosaur");
		QualaRenVideo();
	}
}
