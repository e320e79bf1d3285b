// The scene table: each scene's GameObjects, components and inspector values, built in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAdapter;
using DI_GUI;
using Interface;
using SimpleSQL;
using UnityEngine;

/// <summary>Marks a scene builder of the table kept in other files of the player.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string Name;
	public SceneAttribute(string name) { Name = name; }
}

public static partial class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Empty", Empty },
		{ "Tests", Tests },
		{ "SyncScene", SyncScene },
		{ "Main", MainScene },
		{ "MapScene_Sydney", () => MapScene(1, "SYDNEY") },
		{ "MapScene_Melbourne", () => MapScene(2, "MELBOURNE") },
	};

	/// <summary>The CMS's server models and the record classes they fill.</summary>
	static readonly string[,] SyncMap =
	{
		{ "cubes", "CubeDataRecord" }, { "data_sets", "ZALDEFENDataSetRecord" }, { "news", "ZALDEFENNews" },
		{ "venues", "ZALDEFENVenues" }, { "case_studies", "ZALDEFENCaseStudies" }, { "partners", "ZALDEFENPartner" },
		{ "features", "ZALDEFENFeature" }, { "maps", "ZALDEFENMap" }, { "map_buttons", "ZALDEFENMap_Button" },
		{ "events", "ZALDEFENEvent" }, { "apps", "ZALDEFENApp" }, { "videos", "ZALDEFENVideo" },
		{ "urls", "URLRecord" }, { "articles", "ZALDEFENArticleRecord" },
	};

	/// <summary>The builder of a scene of the table, or of one whose builder method carries [Scene(name)]; null for any other name.</summary>
	public static Action Build(string name)
	{
		Action build;
		if (!table.TryGetValue(name, out build))
		{
			System.Reflection.MethodInfo method = typeof(Scenes).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
				.FirstOrDefault(m => m.GetCustomAttributes(typeof(SceneAttribute), false).Any(a => ((SceneAttribute)a).Name == name));
			if (method == null) return null;
			build = () => method.Invoke(null, null);
		}
		return build;
	}

	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		return go;
	}

	/// <summary>A camera only: for library components put in place with the add command.</summary>
	static void Empty()
	{
		MainCamera();
	}

	static Alignment Align(float x, float y, float width, float height, float pivotX, float pivotY, RatioType ratio = RatioType.None)
	{
		return new Alignment { RelativeRect = new Rect(x, y, width, height), Pivot = new Vector2(pivotX, pivotY), RatioBehaviour = ratio };
	}

	/// <summary>The database object (also the prefab "Prefabs/Data/_DB"): SimpleSQL with its patch, and the app manager that inits the tables.</summary>
	public static GameObject Database()
	{
		GameObject db = new GameObject("_DB", typeof(SimpleSQLManager), typeof(EESimpleSQLPatch));
		string snapshot = Path.Combine(AppContext.BaseDirectory, "Data", "PreloadedData.json");
		db.AddComponent<ZALDEFENAppManager>().PreloadedData = new TextAsset(File.ReadAllText(snapshot)) { name = "PreloadedData" };
		return db;
	}

	/// <summary>The first scene: the database, the CMS sync and the splash with its progress.</summary>
	static void SyncScene()
	{
		MainCamera();
		Database();
		GameObject syncObject = new GameObject("EEDBSync");
		EEDBSync sync = syncObject.AddComponent<EEDBSync>();
		sync.map = new EEDBSync.ModelToClassMapping[SyncMap.GetLength(0)];
		for (int i = 0; i < sync.map.Length; i++) sync.map[i] = new EEDBSync.ModelToClassMapping(SyncMap[i, 0], SyncMap[i, 1]);
		sync.downloader = syncObject.AddComponent<EEDownloader_ZALDEFEN>();
		sync.decoder = syncObject.AddComponent<EEDecoder_SimpleSQL>();
		sync.syncURL = Player.CmsURL;
		sync.failRetryAttempts = 2;
		syncObject.AddComponent<EEDBSyncWatcher>().ShouldDisplayGUI = true;

		GameObject splash = new GameObject("SyncScene");
		SyncSceneGUI gui = splash.AddComponent<SyncSceneGUI>();
		gui.BackgroundCombo = new AlignmentTextureCombo { alignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f), texture = Assets.Blank("SyncBackground") };
		gui.PreLoadSceneCombo = new AlignmentTextureCombo { alignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f), texture = Assets.Blank("LoadingMain") };
		gui.ElteraIconTexture = Assets.Blank("Icon");
		gui.ElteraIconStartAlignment = Align(0.5f, 0.3f, 0.3f, 0.3f, 0.5f, 0.5f, RatioType.YScaleDominant);
		gui.ElteraIconEndAlignment = Align(0.05f, 0.05f, 0.1f, 0.1f, 0, 0, RatioType.YScaleDominant);
		gui.MainTextAlignment = Align(0.95f, 0.6f, 0.6f, 0.2f, 1, 0);
		gui.SecondaryTextAlignment = Align(0.5f, 0.9f, 0.8f, 0.05f, 0.5f, 0);
		gui.FadeOutTransitionDelay = 0.5f;
		splash.AddComponent<SyncSceneManager>().SyncGUIController = gui;
		new GameObject("Analytics", typeof(AnalyticsListenerZALDEFEN_Main), typeof(FlurryIniter));
	}

	/// <summary>The menu: the cube menu over the data adapter (which brings in the database prefab) and its sounds.</summary>
	static void MainScene()
	{
		MainCamera();
		GameObject menu = new GameObject("CubeMenu");
		CubeBehaviour cubes = menu.AddComponent<CubeBehaviour>();
		cubes.CubePrefab = Host.Prefab(Assets.Cube);
		cubes.Skin = Assets.Skin();
		ConnecZALDEFENDataAdapter adapter = menu.AddComponent<ConnecZALDEFENDataAdapter>();
		adapter.DefaultCubeIconTexture = Assets.Blank("DefaultCubeIcon");
		adapter.DefaultItemIconTexture = Assets.Blank("DefaultItemIcon");
		adapter.DefaultArticleIconTexture = Assets.Blank("DefaultArticleIcon");
		cubes.DataAdapter = adapter;
		new GameObject("Sounds", typeof(SoundControllerBehaviour));
		menu.AddComponent<SecretInputAccess>();
	}

	/// <summary>A venue's map: its own database object, the quitter with the navigation bar, and the map manager over the venue's map.</summary>
	static void MapScene(int mapId, string title)
	{
		GameObject cameraObject = MainCamera();
		cameraObject.transform.position = new Vector3(0, 10, 0);
		cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
		Database();
		new GameObject("Quitter").AddComponent<InterfaceSceneQuitter>().SceneName = title;
		MapSceneManager map = new GameObject("MapSceneManager").AddComponent<MapSceneManager>();
		map.MapID = mapId;
		map.MapCamera = cameraObject.GetComponent<Camera>();
		map.MapCameraMovementCapX = new Vector2(-4, 4);
		map.MapCameraMovementCapY = new Vector2(-3, 3);
		map.MapPlaneSize = new Vector2(10, 8);
		map.MapFloorMaterial = new Material(Shader.Find("Diffuse")) { name = "MapFloor" };
		map.MapPrefab = Host.Prefab(() =>
		{
			GameObject floor = new GameObject("MapFloor", typeof(MeshRenderer));
			floor.renderer.sharedMaterial = map.MapFloorMaterial;
			return floor;
		});
		map.CubeButtonPrefab = Host.Prefab(() =>
		{
			GameObject hotspot = new GameObject("Hotspot");
			GameObject cube = new GameObject("HotspotCube", typeof(BoxCollider), typeof(MeshRenderer));
			cube.transform.parent = hotspot.transform;
			cube.transform.localPosition = new Vector3(0, 0.5f, 0);
			return hotspot;
		});
	}

	/// <summary>The in-app self-tests: a database, a sync with its decoder, and EETestApp.</summary>
	static void Tests()
	{
		MainCamera();
		new GameObject("Database").AddComponent<SimpleSQLManager>().workingName = "tests.bytes";
		GameObject syncObject = new GameObject("Sync");
		EEDBSync sync = syncObject.AddComponent<EEDBSync>();
		sync.decoder = syncObject.AddComponent<EEDecoder_SimpleSQL>();
		sync.map = new EEDBSync.ModelToClassMapping[0];
		new GameObject("TestApp").AddComponent<EETestApp>();
	}
}
