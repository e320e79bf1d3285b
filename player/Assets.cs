// The project's assets as the player makes them: blank textures, silent clips, skins and prefabs
// built in code, registered under the Resources paths the scripts load.
using System;
using DI_GUI;
using Interface;
using SimpleSQL;
using UnityEngine;

public static partial class Assets
{
	/// <summary>
	/// Each path is registered as a blank texture named after its last path segment, so
	/// "Interface/Textures/Misc/Loading/LoadFG" yields a texture named "LoadFG".
	/// </summary>
	static readonly string[] Textures =
	{
		"Interface/Textures/Testing/0", "Interface/Textures/Testing/Bar", "Interface/Textures/Testing/Map360", "Interface/Textures/LoadingSpinner2",
		"Interface/Textures/Misc/Loading/LoadFG", "Interface/Textures/Misc/Loading/LoadBG", "Interface/Textures/White", "Interface/Textures/BlueFan",
		"Interface/Textures/Arrow", "Interface/Textures/Misc/ArticleTextures/Article360Button", "Interface/Textures/Misc/ArticleTextures/ArticleVideoButton",
		"Interface/Textures/Misc/ArticleTextures/ArticleAppButton",
	};
	/// <summary>
	/// Each path is registered as a clip named after its last segment. Only "ElteraTheme" ends in
	/// "Theme", so it alone gets 60 as the clip's second argument; the others get 1.
	/// </summary>
	static readonly string[] Sounds =
	{
		"Interface/Sounds/ElteraTheme", "Interface/Sounds/Click", "Interface/Sounds/Swoosh1", "Interface/Sounds/Wind", "Interface/Sounds/Whoosh", "Interface/Sounds/Whoosh2",
	};

	/// <summary>
	/// Only factories are handed to Host.Asset here; none of the textures, clips or prefabs is
	/// built until its factory is invoked. Player.Start calls this after Host.Reset.
	/// </summary>
	public static void Register()
	{
		// The name is the text after the last '/', found with LastIndexOf. Every listed path
		// contains one.
		foreach (string path in Textures) { string p = path; Host.Asset(p, () => Blank(p.Substring(p.LastIndexOf('/') + 1))); }
		foreach (string path in Sounds) { string p = path; Host.Asset(p, () => new AudioClip(p.Substring(p.LastIndexOf('/') + 1), p.EndsWith("Theme") ? 60f : 1f)); }
		// The database prefab reuses Scenes.Database, the same builder the sync and map scenes
		// call directly.
		Host.Asset("Prefabs/Data/_DB", () => Host.Prefab(Scenes.Database));
		Host.Asset("Interface/Prefabs/NavigationMenu", () => Host.Prefab(NavigationMenu));
		Host.Asset("Interface/Prefabs/SceneTransition", () => Host.Prefab(() => new GameObject("SceneTransition", typeof(ScreenTransititionBehaviour))));
		Host.Asset("Interface/Prefabs/ContentPanel", () => Host.Prefab(ContentPanel));
		Host.Asset("Interface/Prefabs/ThreeSixtyRoom", () => Host.Prefab(ThreeSixtyRoom));
		Host.Asset("Interface/Prefabs/Misc/Shadow/Shadow", () => Host.Prefab(() => new GameObject("Shadow", typeof(MeshRenderer))));
		Host.Asset("Interface/Prefabs/Misc/Floor/FloorPlane", () => Host.Prefab(() => new GameObject("FloorPlane", typeof(MeshRenderer))));
		Host.Asset("Interface/Prefabs/Misc/Particles/ItemCubeTap", () => Host.Prefab(() => new GameObject("ItemCubeTap", typeof(ParticleSystem))));
		// Guarantees "InterfaceWall" appears in LayerMask.Names. If it is missing, the list is
		// first padded with empty names up to eight entries, so with three existing names five
		// blanks are added and the new name lands at index 8. With eight or more entries it is
		// simply appended at the end.
		if (!LayerMask.Names.Contains("InterfaceWall")) { while (LayerMask.Names.Count < 8) LayerMask.Names.Add(""); LayerMask.Names.Add("InterfaceWall"); }
	}

	/// <summary>
	/// Only the size and name are set here; the pixels are whatever the Texture2D constructor
	/// leaves.
	/// </summary>
	public static Texture2D Blank(string name)
	{
		return new Texture2D(4, 4) { name = name };
	}

	/// <summary>The app's skin: the styles the menu, navigation and article reader look up.</summary>
	public static GUISkin Skin()
	{
		GUISkin skin = new GUISkin { name = "AppSkin" };
		// Callers find these styles by name. Only ArticleContent turns on word wrap.
		skin.customStyles = new[] { new GUIStyle { name = "Label4" }, new GUIStyle { name = "Heading" }, new GUIStyle { name = "ArticleContent", wordWrap = true }, new GUIStyle { name = "ExternalURL" } };
		return skin;
	}

	/// <summary>A unit cube: six faces with renderers sharing one material, and one collider on the root.</summary>
	public static GameObject Cube()
	{
		// The root carries the single BoxCollider and is scaled by 4. Faces half a local unit from
		// the centre therefore end up 2 world units out.
		GameObject cube = new GameObject("Cube", typeof(BoxCollider), typeof(FaceBehaviour));
		cube.transform.localScale = Vector3.one * 4;
		// All six faces get this one material through sharedMaterial, so a change to it shows on
		// every face.
		Material shared = new Material(Shader.Find("Diffuse"));
		Transform Face(string name, Vector3 at, Vector3 euler)
		{
			GameObject face = Scenes.Child(cube, name, typeof(MeshRenderer));
			face.transform.localPosition = at;
			face.transform.localEulerAngles = euler;
			face.renderer.sharedMaterial = shared;
			return face.transform;
		}
		FaceBehaviour faces = cube.GetComponent<FaceBehaviour>();
		// Each face sits half a unit from the centre along its axis, turned by the given Euler
		// angles, and the returned transform is stored in the matching FaceBehaviour field.
		faces.FrontFace = Face("Front", new Vector3(0, 0, -0.5f), Vector3.zero);
		faces.BackFace = Face("Back", new Vector3(0, 0, 0.5f), new Vector3(0, 180, 0));
		faces.LeftFace = Face("Left", new Vector3(-0.5f, 0, 0), new Vector3(0, 90, 0));
		faces.RightFace = Face("Right", new Vector3(0.5f, 0, 0), new Vector3(0, -90, 0));
		faces.TopFace = Face("Top", new Vector3(0, 0.5f, 0), new Vector3(90, 0, 0));
		faces.BottomFace = Face("Bottom", new Vector3(0, -0.5f, 0), new Vector3(-90, 0, 0));
		return cube;
	}

	static GameObject NavigationMenu()
	{
		GameObject menu = new GameObject("NavigationMenu");
		NavigationMenuBehaviour nav = menu.AddComponent<NavigationMenuBehaviour>();
		// Skin and AppSkin receive the same GUISkin instance.
		nav.Skin = nav.AppSkin = Skin();
		nav.BackgroundTexture = Blank("NavBackground");
		nav.ElteraLogoTexture = Blank("Logo");
		nav.BackLogoTexture = Blank("BackLogo");
		nav.Tab1Texture = Blank("Tab1");
		nav.Tab2Texture = Blank("Tab2");
		nav.Tab3Texture = Blank("Tab3");
		// The container spans the full relative width and a tenth of the height, pivoted at its
		// origin.
		nav.ContainerAlignment = new Alignment { RelativeRect = new Rect(0, 0, 1, 0.1f), Pivot = Vector2.zero };
		nav.ApplicationNameAlignment = new Alignment { RelativeRect = new Rect(0.5f, 0.5f, 0.5f, 1), Pivot = new Vector2(0.5f, 0.5f) };
		nav.ElteraLogoBorder = new RectOffset();
		nav.Tab1Border = new RectOffset();
		nav.Tab2Border = new RectOffset();
		nav.Tab3Border = new RectOffset();
		menu.AddComponent<VignetteDisplayBehaviour>().VignetteDisplayTexture = Blank("Vignette");
		return menu;
	}

	static GameObject ContentPanel()
	{
		GameObject panel = new GameObject("ContentPanel");
		// The label sits 0.3 below the panel's origin and the image 0.1 above it. Both are pushed
		// 0.01 toward negative z.
		Scenes.Child(panel, "Text", typeof(UILabel)).transform.localPosition = new Vector3(0, -0.3f, -0.01f);
		Scenes.Child(panel, "Image", typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0.1f, -0.01f);
		return panel;
	}

	static GameObject ThreeSixtyRoom()
	{
		GameObject room = new GameObject("ThreeSixtyRoom");
		GyroControllerBehaviour gyro = room.AddComponent<GyroControllerBehaviour>();
		// The sphere is scaled 50 times, and the camera created inside it gets depth 10 and is
		// handed to the gyro controller.
		Scenes.Child(room, "360sphere", typeof(MeshRenderer)).transform.localScale = Vector3.one * 50;
		Camera camera = Scenes.Child(room, "360Camera", typeof(Camera)).GetComponent<Camera>();
		camera.depth = 10;
		gyro.GyroCamera = camera;
		return room;
	}
}
