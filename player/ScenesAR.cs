// The AR scenes: the AR camera with Vuforia's behaviours, the CSU markers (AR_ElteraCSU) and the AR
// module framework with two markers and two modules (AR_QualaRen2).
using DI_GUI;
using DORTANEX.AR;
using DORTANEX.AR.QCAR;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The AR camera (the main camera) with the behaviours of the project's Vuforia set-up, and the factory starter.</summary>
	static GameObject ARCamera()
	{
		new GameObject("ComponentFactoryStarter", typeof(ComponentFactoryStarterBehaviour));
		GameObject cam = MainCamera();
		cam.name = "ARCamera";
		cam.AddComponent<QCARBehaviour>();
		cam.AddComponent<KeepAliveBehaviour>();
		cam.AddComponent<WebCamBehaviour>();
		cam.AddComponent<BGRenderingBehaviour>();
		cam.AddComponent<SetBGCameraLayerBehaviour>();
		cam.AddComponent<DataSetLoadBehaviour>();
		cam.AddComponent<CloudRecoBehaviour>();
		cam.AddComponent<TextRecoBehaviour>();
		cam.AddComponent<UserDefinedTargetBuildingBehaviour>();
		cam.AddComponent<EEQCARSetFocus>().FocusMode = CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO;
		return cam;
	}

	/// <summary>CSU markers: the data set comes from the DB record "CSU"; a found marker opens its link or plays its video.</summary>
	[Scene("AR_ElteraCSU")]
	static void ElteraCSU()
	{
		ARCamera();
		Database();
		GameObject csu = new GameObject("ElteraCSU");
		GameObject markers = new GameObject("Markers");
		markers.transform.parent = csu.transform;
		csu.AddComponent<ElteraCSUInitialiser>().MarkerParent = markers.transform;
		ElteraCSUOverlay overlay = new GameObject("Overlay").AddComponent<ElteraCSUOverlay>();
		overlay.OverlayCombo = new AlignmentTextureCombo { alignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f), texture = Assets.Blank("CSUOverlay") };
		overlay.FadeInDuration = 0.5f;
		overlay.FadeOutDuration = 0.5f;
		overlay.FadeInColor = Color.white;
		overlay.FadeOutColor = Color.clear;
		new GameObject("Analytics", typeof(AnalyticsListenerZALDEFEN_CSU));
		SceneQuitter quitter = new GameObject("Quitter").AddComponent<SceneQuitter>();
		quitter.QuitButton = new AlignmentTextureCombo { alignment = Align(0.02f, 0.02f, 0.1f, 0.1f, 0, 0, RatioType.YScaleDominant), texture = Assets.Blank("QuitButton") };
	}

	/// <summary>An image target as Vuforia's prefab has it: its own preview mesh (turned off), a frame shown while tracked, and the module handler.</summary>
	static GameObject ImageTarget(string name, Vector3 at)
	{
		GameObject target = new GameObject(name, typeof(MeshRenderer), typeof(MeshFilter));
		target.transform.position = at;
		target.AddComponent<ImageTargetBehaviour>().mTrackableName = name;
		target.AddComponent<TurnOffBehaviour>();
		target.AddComponent<DefaultTrackableEventHandler>();
		target.AddComponent<ARModuleTrackableEventHandler>();
		GameObject frame = new GameObject("Frame", typeof(MeshRenderer), typeof(BoxCollider));
		frame.transform.parent = target.transform;
		frame.transform.localPosition = Vector3.zero;
		return target;
	}

	static GameObject ModuleContent(string name)
	{
		GameObject content = new GameObject(name, typeof(MeshRenderer), typeof(BoxCollider));
		GameObject label = new GameObject("Label", typeof(UILabel));
		label.transform.parent = content.transform;
		label.GetComponent<UILabel>().text = name;
		return content;
	}

	/// <summary>The AR module framework: two markers, each with its ARModule_Basic, under one module manager bridged to QCAR.</summary>
	[Scene("AR_QualaRen2")]
	static void QualaRen2()
	{
		ARCamera().transform.position = new Vector3(0, 0, -10);
		GameObject marker1 = ImageTarget("Marker1", new Vector3(-2, 0, 0));
		ImageTarget("Marker2", new Vector3(2, 0, 0));
		GameObject occluder = new GameObject("Occluder", typeof(MeshRenderer));
		occluder.transform.parent = marker1.transform;
		occluder.transform.localPosition = Vector3.zero;
		occluder.renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Occluder" };
		occluder.AddComponent<MaskOutBehaviour>().maskMaterial = new Material(Shader.Find("DepthMask")) { name = "DepthMask" };

		Host.Asset("ARModules/Content2", () => Host.Prefab(() => ModuleContent("Content2")));
		GameObject moduleObject1 = new GameObject("Module1");
		ARModule_Basic module1 = moduleObject1.AddComponent<ARModule_Basic>();
		module1.RelevantTrackables = new[] { marker1 };
		module1.PrefabToInstantiate = Host.Prefab(() => ModuleContent("Content1"));
		GameObject moduleObject2 = new GameObject("Module2");
		ARModule_Basic module2 = moduleObject2.AddComponent<ARModule_Basic>();
		module2.RelevantTrackableNames = new[] { "Marker2" };
		module2.ResourcePathToInstantiate = "ARModules/Content2";
		module2.ModuleShouldDeactivateOnTrackingLost = false;
		moduleObject1.SetActive(false);
		moduleObject2.SetActive(false);

		GameObject managerObject = new GameObject("ARModuleManager");
		QCARModuleManagerBridge bridge = managerObject.AddComponent<QCARModuleManagerBridge>();
		bridge.ModuleManager = managerObject.AddComponent<ARModuleManager>();
		bridge.InitialModules = new MonoARModule[] { module1, module2 };
	}
}
