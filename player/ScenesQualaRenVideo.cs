// The video games of AR_QualaRen: the David hologram and the Clever Australians video, each playing on a
// texture through UIVideoPlaybackController and its EEVideoPlaybackBehaviour prefab; their sounds and markers.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registered under "Sounds/" by QualaRenVideo, like the other games' clips.
	/// </summary>
	static readonly string[] ARVideoSounds = { "transform1", "teleportIn", "teleportOut", "portalIdle", "wind" };

	/// <summary>The video player prefab: its behaviour draws the video onto a texture.</summary>
	static GameObject VideoPlayback() { return new GameObject("VideoPlayback", typeof(MeshRenderer), typeof(EEVideoPlaybackBehaviour)); }

	/// <summary>A video on a texture: the controller on the object, and the player prefab drawing onto the material (the object's own by default).</summary>
	static UIVideoPlaybackController VideoScreen(GameObject go, Material material = null)
	{
		UIVideoPlaybackController controller = go.AddComponent<UIVideoPlaybackController>();
		// With no material given, uses the object's own renderer material, so the object then
		// needs a renderer; a material passed in, as Valmevex does for its ground, can be shared
		// by several controllers.
		controller.videoMaterials = new[] { material ?? go.renderer.material };
		// Names the fallback texture after the object, e.g. "DavidVideoDefault" for the DavidVideo
		// child.
		controller.defaultVideoTex = Assets.Blank(go.name + "Default");
		controller.videoPlayerPrefab = Host.Prefab(VideoPlayback);
		return controller;
	}

	static GameObject David()
	{
		GameObject root = new GameObject("DavidGame");
		ZALDEFENDavid_App game = Game<ZALDEFENDavid_App>(root, "David", "David");
		GameObject david = Child(root, "David", typeof(Animation), typeof(DavidRotateToCameraAxis), typeof(ZALDEFENDavid_Sounds));
		// David was made with an Animation, so the 12-second talk clip goes on it and anim reads
		// it next.
		Sequence(david, "david_talk", 12f);
		game.anim = david.animation;
		game.GlowManRenderer = Child(root, "GlowMan", typeof(MeshRenderer)).renderer;
		game.DavidVideoPlayer = VideoScreen(Child(david, "DavidVideo", typeof(MeshRenderer)));
		game.ParticleSystems = new System.Collections.Generic.List<ParticleSystem> { Child(root, "Teleport", typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
		return root;
	}

	static GameObject CleverAustralians()
	{
		GameObject root = new GameObject("CleverAustraliansGame");
		ZALDEFENCleverAustraliansVideo_App game = Game<ZALDEFENCleverAustraliansVideo_App>(root, "CleverAustralians", "CleverAustralians");
		game.identifierForAppVideo = "CleverAustralians";
		game.videoAssetController = VideoScreen(Child(root, "VideoScreen", typeof(MeshRenderer)));
		game.BufferImage = Child(root, "Buffering", typeof(MeshRenderer)).renderer;
		game.BufferPercentage = Child(root, "BufferPercentage", typeof(TextMesh)).GetComponent<TextMesh>();
		game.Controls = Child(root, "Controls", typeof(MeshRenderer)).renderer;
		string[] controls = { "Play", "Pause", "Skip", "Restart" };
		// x = i*3-4.5 spaces the four buttons at -4.5, -1.5, 1.5 and 4.5, at z -6 under Controls.
		for (int i = 0; i < controls.Length; i++) Collider(game.Controls.gameObject, controls[i], new Vector3(i * 3 - 4.5f, 0, -6));
		ZALDEFENCleverAustraliansVideoController_App controller = root.AddComponent<ZALDEFENCleverAustraliansVideoController_App>();
		// The controller works the same UIVideoPlaybackController the game holds, not a second
		// one.
		controller.videoController = game.videoAssetController;
		controller.TimeLabel = Child(root, "TimeLabel", typeof(TextMesh)).GetComponent<TextMesh>();
		return root;
	}

	static void QualaRenVideo()
	{
		Host.Asset("Video/VideoPlayback", () => Host.Prefab(VideoPlayback));
		Host.Asset("Games/David", () => Host.Prefab(David));
		foreach (string sound in ARVideoSounds) { string s = sound; Host.Asset("Sounds/" + s, () => new AudioClip(s, 1f)); }
		// The 12 seconds given for the David video match the length of the "david_talk" clip.
		VideoPlayerHelper.Lengths["ElteraGames/david.mp4"] = 12f;
		// A static shared between scenes; Valmevex sets it to 3, so the value in force is the one
		// written by whichever scene was built last.
		VideoPlayerHelper.DefaultLength = 120f;
		Marker("David", "Games/David");
		Host.Asset("Games/CleverAustralians", () => Host.Prefab(CleverAustralians));
		Marker("CleverAustralians", "Games/CleverAustralians");
	}
}
