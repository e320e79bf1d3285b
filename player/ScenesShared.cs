// The gyro scene: a camera steered by MonoGyro, a 360 sphere viewed through GyroControllerBehaviour's
// camera, and ZALDEFENGyroInputHelper turning that viewer by swipes on the platforms without a gyro.
using Interface;
using UnityEngine;

public static partial class Scenes
{
	[Scene("Gyro_Scene")]
	static void GyroScene()
	{
		GameObject camera = MainCamera();
		MonoGyro monoGyro = camera.AddComponent<MonoGyro>();
		monoGyro.touchRotatesHeading = true;

		GameObject viewer = new GameObject("Viewer");
		GameObject room = new GameObject("GyroRoom");
		room.transform.parent = viewer.transform;
		GyroControllerBehaviour gyro = room.AddComponent<GyroControllerBehaviour>();
		GameObject sphere = new GameObject("360sphere", typeof(MeshRenderer));
		sphere.transform.parent = room.transform;
		sphere.transform.localScale = Vector3.one * 50;
		sphere.renderer.material.mainTexture = Assets.Blank("Gyro360");
		GameObject gyroCamera = new GameObject("GyroCamera", typeof(Camera));
		gyroCamera.transform.parent = room.transform;
		gyroCamera.camera.depth = 10;
		gyro.GyroCamera = gyroCamera.camera;

		ZALDEFENGyroInputHelper swipe = new GameObject("GyroInput").AddComponent<ZALDEFENGyroInputHelper>();
		swipe.ViewerTransform = viewer.transform;
		swipe.ContentTransform = sphere.transform;
		swipe.StandardContentTransformRotation = new Vector3(0, 90, 0);
		swipe.PlatformsToAffect = new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.OSXPlayer };
		swipe.GyroController = gyro;
	}
}
