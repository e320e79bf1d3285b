// The iBar touch-table kiosk (WindowsPlayer's scene): the globe, its cameras, input, web view, buttons and
// housekeeping, built in code with their inspector values.
using System;
using System.IO;
using DI_GUI;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The layer of the GUI camera's buttons and the layer of the globe and its nodes.</summary>
	public const int IBarGUILayer = 8, IBarNodeLayer = 9;

	/// <summary>
	/// The scene table has no IBar entry, so this builder is reached through Scenes.Build's search
	/// for this attribute.
	/// </summary>
	[Scene("IBar")]
	static void IBar()
	{
		string csv = Path.Combine(AppContext.BaseDirectory, "Data", "IBar", "ElteraHQLocations.csv");
		// The CSV is read from the program's Data/IBar folder only when this asset's factory runs,
		// not when the scene is built.
		Host.Asset("Apps/IBar/Data/Nodes/ElteraHQLocations", () => new TextAsset(File.ReadAllText(csv)) { name = "ElteraHQLocations" });
		foreach (string node in new[] { "Node_A", "Node_C", "Node_1", "Node_3", "Node_Eltera" })
		{
			string n = node;
			Host.Asset("Apps/IBar/Nodes/" + n, () => Host.Prefab(() =>
			{
				GameObject go = new GameObject(n, typeof(MeshRenderer));
				// Each node prefab is on the node layer with a sphere collider of radius 2, so the
				// idle state's touch mask can hit it.
				go.AddComponent<SphereCollider>().radius = 2f;
				go.layer = IBarNodeLayer;
				return go;
			}));
		}

		GameObject world = new GameObject("World");
		IBar_WorldInformation info = world.AddComponent<IBar_WorldInformation>();
		// The world radius of 50 matches the globe collider's radius.
		info.WorldRadius = 50;
		info.WorldCentre = Vector3.zero;
		info.LatLongOffset = new Vector2(0, 90);

		GameObject globe = new GameObject("Globe", typeof(MeshRenderer));
		globe.AddComponent<SphereCollider>().radius = 50;
		globe.layer = IBarNodeLayer;
		globe.tag = "Ignore";
		GameObject nodes = new GameObject("Nodes");

		GameObject main = MainCamera();
		main.camera.farClipPlane = 5000;
		// The main camera draws every layer except the GUI layer, bit 8. The GUI camera draws only
		// that bit (256), and its depth of 1 renders it over cameras of lower depth.
		main.camera.cullingMask = ~(1 << IBarGUILayer);
		IBar_ViewportDisplay viewport = main.AddComponent<IBar_ViewportDisplay>();
		viewport.PixelOffset = new RectOffset(0, 0, 0, 0);
		viewport.DrawAlignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f);

		GameObject guiCam = new GameObject("GUI Camera", typeof(Camera));
		// The GUI camera sits 1000 units below the globe at the origin, so the buttons placed in
		// front of it stay far from the globe.
		guiCam.transform.position = new Vector3(0, -1000, 0);
		guiCam.camera.cullingMask = 1 << IBarGUILayer;
		guiCam.camera.depth = 1;

		IBar_ContentCreator content = new GameObject("Content").AddComponent<IBar_ContentCreator>();
		content.WorldCentre = globe.transform;
		content.ContentParent = nodes.transform;
		content.RingPrefab = Host.Prefab(() => new GameObject("Ring", typeof(MeshRenderer)));

		GameObject rig = new GameObject("Camera Rig");
		IBar_CameraController cameraController = rig.AddComponent<IBar_CameraController>();
		cameraController.CameraToAffect = main.camera;
		cameraController.CenterTransform = globe.transform;
		cameraController.MovementRate = 60;
		cameraController.VelocityDecayRate = new Vector2(2, 2);
		cameraController.VelocityCap = new Vector2(3, 3);
		cameraController.MinDistanceFromWorld = 1.5f;
		cameraController.MaxDistanceFromWorld = 6f;
		cameraController.ZoomRate = 3;
		cameraController.MaxLatitude = 80;
		cameraController.InitialLatLong = new Vector2(-25, 135);
		// The camera starts at lat/long (-25, 135) at half zoom, within distances 1.5 to 6 from
		// the world.
		cameraController.InitialZoomPercentage = 0.5f;

		IBar_WebViewController webView = new GameObject("Map View").AddComponent<IBar_WebViewController>();
		// The alignment is created with zero size, then its relative rect becomes full size,
		// capped at 512 by 512 pixels. The frame is drawn at 1.1 times that size with 16-pixel
		// slices.
		webView.WebViewAlignment = Align(0.5f, 0.5f, 0, 0, 0.5f, 0.5f);
		webView.WebViewAlignment.PixelCap = new Vector2(512, 512);
		webView.WebViewAlignment.RelativeRect = new Rect(0.5f, 0.5f, 1, 1);
		webView.WebViewFrameAlignment = Align(0.5f, 0.5f, 1.1f, 1.1f, 0.5f, 0.5f);
		webView.WebViewFrameTex = Assets.Blank("MapFrame");
		webView.WebViewFrameSlices = new RectOffset(16, 16, 16, 16);
		webView.fadeDuration = 1;
		webView.FrameAlphaChangeRate = 1;
		webView.FrameColorMin = new Color(1, 1, 1, 0.5f);
		webView.FrameColorMax = Color.white;

		IBar_GUIController gui = new GameObject("GUI").AddComponent<IBar_GUIController>();
		gui.WebViewController = webView;
		gui.GUICam = guiCam.camera;
		gui.ContentCreator = content;

		IBar_State_Idle idle = new GameObject("Idle State").AddComponent<IBar_State_Idle>();
		idle.CameraController = cameraController;
		idle.GUIController = gui;
		// The mask is 512, so idle touches hit only node-layer objects: the globe and the nodes.
		idle.NodeTouchMask = 1 << IBarNodeLayer;
		idle.AllowedToIgnoreEmptyWorld = true;
		idle.ResetDuration = 10;
		idle.MovementInputMod = new Vector2(-100, 100);
		idle.LatitudeMovementRate = 5;
		idle.LongitudeMovementRate = -5;

		// The three buttons are stacked at x -6 (y 4, 2 and 0), 10 units in front of the GUI
		// camera. HQ toggles the ElteraHQ nodes.
		IBarButton(guiCam, "Button HQ", new Vector3(-6, 4, 10), b =>
		{
			b.ButtonType = IBar_UIButton.ButtonBehaviourType.NodeToggle;
			b.NodeToggle_Type = IBar_Data_Node.IBar_NodeType.ElteraHQ;
			b.NodeToggle_ContentCreator = content;
		});
		IBarButton(guiCam, "Button Europe", new Vector3(-6, 2, 10), b =>
		{
			b.ButtonType = IBar_UIButton.ButtonBehaviourType.LatLongToggle;
			// Europe moves the view to (50, 10) at zoom 0.2 through the idle state.
			b.LatLongToggle_LatLong = new Vector2(50, 10);
			b.LatLongToggle_ZoomVal = 0.2f;
			b.LatLongToggle_IdleManager = idle;
		});
		IBarButton(guiCam, "Button Zoom Out", new Vector3(-6, 0, 10), b =>
		{
			b.ButtonType = IBar_UIButton.ButtonBehaviourType.LatLongToggle;
			// Zoom Out leaves the lat/long alone and raises the zoom by 0.25.
			b.LatLongToggle_AffectLatLong = false;
			b.LatLongToggle_IncrementZoom = true;
			b.LatLongToggle_ZoomVal = 0.25f;
			b.LatLongToggle_IdleManager = idle;
		});

		GameObject logo = new GameObject("Logo", typeof(MeshRenderer));
		// The logo hangs in front of the GUI camera, and the placer positions it by an alignment
		// at (1,0) with pivot (1,0), sized by height.
		logo.transform.parent = guiCam.transform;
		logo.transform.localPosition = new Vector3(0, 0, 10);
		IBar_UIContentPlacer placer = new GameObject("Logo Placer").AddComponent<IBar_UIContentPlacer>();
		placer.UICam = guiCam.camera;
		placer.AnchorGameObject = logo;
		placer.PlacementAlignment = Align(1, 0, 0.1f, 0.1f, 1, 0, RatioType.YScaleDominant);

		IBar_InputMod inputMod = new GameObject("Input Mod").AddComponent<IBar_InputMod>();
		inputMod.ShouldParse = true;
		inputMod.ShowGUI = true;
		inputMod.StandardInputZoneAlignment = Align(0.5f, 0.5f, 0.8f, 0.8f, 0.5f, 0.5f);
		inputMod.GUIAlignment = Align(0, 0, 0.4f, 1, 0, 0);
		// ScaleMod is set to 1 on each of the six input mods.
		foreach (IBar_InputMod.InputMod mod in new[] { inputMod.CentreXMod, inputMod.CentreYMod, inputMod.LeftMod, inputMod.RightMod, inputMod.TopMod, inputMod.BottomMod })
			mod.ScaleMod = 1;

		GameObject editorHelpers = new GameObject("Editor Helpers");
		IBar_PlatformDeactivator deactivator = new GameObject("Platform Deactivator").AddComponent<IBar_PlatformDeactivator>();
		// WindowsPlayer is the only allowed platform. The main camera is listed as allowed and the
		// empty "Editor Helpers" object as disallowed.
		deactivator.AllowedPlatforms = new[] { RuntimePlatform.WindowsPlayer };
		deactivator.AllowedGameObjects = new[] { main };
		deactivator.DisallowedGameObjects = new[] { editorHelpers };

		GameObject kiosk = new GameObject("Kiosk");
		kiosk.AddComponent<IBar_Unloader>();
		IBar_AppTimer timer = kiosk.AddComponent<IBar_AppTimer>();
		// The app timer repeats every 60 s, and the "Kiosk alive" message every 300 s.
		timer.RepeatDuration = 60;
		IBar_TimedMessagePerformer message = kiosk.AddComponent<IBar_TimedMessagePerformer>();
		message.RepeatDuration = 300;
		message.Message = "Kiosk alive";
		new GameObject("Analytics", typeof(AnalyticsListenerZALDEFEN_IBar));
		TUIO_MonoUpdater touches = new GameObject("TUIO").AddComponent<TUIO_MonoUpdater>();
		// The TUIO updater is told to fall back to the mouse in the editor.
		touches.editorShouldUseMouse = true;
	}

	/// <summary>A globe button in front of the GUI camera, on the GUI layer, with its colour changer.</summary>
	static void IBarButton(GameObject guiCam, string name, Vector3 localPosition, Action<IBar_UIButton> setUp)
	{
		GameObject go = new GameObject(name, typeof(MeshRenderer));
		go.transform.parent = guiCam.transform;
		go.transform.localPosition = localPosition;
		// The 2×1×1 collider on the GUI layer can be touched through the GUI camera and is culled
		// by the main camera.
		go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
		go.layer = IBarGUILayer;
		MaterialColorChanger_ZALDEFENEdit colours = go.AddComponent<MaterialColorChanger_ZALDEFENEdit>();
		// The colour changer swaps between grey and white and stays off when enabled.
		colours.ActivateOnEnable = false;
		colours.Color1 = Color.grey;
		colours.Color2 = Color.white;
		IBar_UIButton button = go.AddComponent<IBar_UIButton>();
		button.ColorChanger = colours;
		// setUp runs last, after the shared set-up, so each caller can override any of it.
		setUp(button);
	}
}
