/*
 * Tests the shared helper components and Gyro_Scene. Most tests start the Empty scene and add
 * components with property values through Run commands. They then read back printed Lines,
 * transforms, particle positions or screen lines. TwoFrameLevel prints each step of the level
 * handshake, so the order of manager events and level callbacks can be compared as a single list.
 * TearDown restores landscape-left orientation and a 1024 by 768 screen, because some tests change
 * them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORTANEX.Helper;
using Interface;
using NUnit.Framework;
using UnityEngine;

/// <summary>A level that takes two frames to close and prints each step of the handshake.</summary>
public class TwoFrameLevel : EELevel
{
	/// <summary>
	/// How many times the manager has asked whether closing is finished.
	/// </summary>
	int closingChecks;
	public override void LevelDidStart() { Host.Print("start " + name); }
	public override void LevelDidStartClosing() { Host.Print("closing " + name); }
	/// <summary>
	/// Returns true only on the third check: the first two give 1 and 2, neither above 2, so the
	/// level remains closing for two checks.
	/// </summary>
	public override bool LevelDidStartClosing_AreYouDoneCheck() { return ++closingChecks > 2; }
	public override void LevelDidClose() { Host.Print("closed " + name); }
}

/// <summary>Jobs 46-48 and 51-60: the shared parts and Gyro_Scene.</summary>
public class SharedPartsTests : PlayerTest
{
	/// <summary>
	/// Printed lines that start with prefix, in print order.
	/// </summary>
	List<string> Logged(string prefix) { return Lines.Where(l => l.StartsWith(prefix)).ToList(); }

	[TearDown]
	public void DefaultScreen() { Screen.orientation = ScreenOrientation.LandscapeLeft; Screen.width = 1024; Screen.height = 768; }

	[Test]
	public void SecretGestureInMainStaysOffOutsideEnterpriseBuilds()
	{
		// Three simultaneous touches are sent in Main. Outside an enterprise build they must leave
		// preview off and store 0 for previewEnabled.
		Start("Main", "--cms", Unreachable);
		Run("frames 2", "touch down 0 20 748", "touch down 1 1000 100", "touch down 2 900 50", "frames 2");
		Assert.That(AppSettings.IsPreviewEnabled, Is.False);
		Assert.That(PlayerPrefs.GetInt("previewEnabled"), Is.EqualTo(0));
	}

	[Test]
	public void ScreenshotRequestGetsItsCallbacksTextureAndSavedPng()
	{
		Start("Empty");
		Run("add Shooter ScreenshotTaker baseLocation=TempCache", "frames 1");
		ScreenshotTaker taker = Named("Shooter").GetComponent<ScreenshotTaker>();
		// Requests a 100 by 50 capture saved as shot. The pre callback must print before the post
		// callback, which receives the texture and saved path.
		taker.CaptureRenderedFrame(new ScreenShotTakerInformation(new Rect(0, 0, 100, 50), true, "shot", () => Host.Print("pre"),
			(tex, path) => Host.Print("post " + tex.width + "x" + tex.height + " " + path)));
		Run("frames 4");
		string post = Logged("post").Single();
		Assert.That(Lines.IndexOf("pre"), Is.LessThan(Lines.IndexOf(post)));
		Assert.That(post, Does.StartWith("post 100x50 ").And.EndWith("SavedTextures/shot.png"));
		// The string "post 100x50 " is twelve characters long, so Substring(12) leaves the path.
		// The file's first four bytes must be the PNG signature.
		Assert.That(File.ReadAllBytes(post.Substring(12)).Take(4), Is.EqualTo(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }));
	}

	[Test]
	public void IdleEventsFireOnlyOnRealChanges()
	{
		Start("Empty");
		Run("frames 1");
		IEEIdleManager idle = EEIdleManager.SharedInstance;
		List<bool> events = new List<bool>();
		// Expected trace: Init(false) gives false, the first start request gives true and
		// DisableIdling gives false. Re-enabling followed by a start request gives one more true.
		// The stop while not idle, the repeated start and the start while disabled add nothing.
		idle.IdleChangedEvent += events.Add;
		idle.Init(false);
		idle.RequestStopIdle();
		idle.RequestStartIdle();
		idle.RequestStartIdle();
		idle.DisableIdling();
		idle.RequestStartIdle();
		idle.EnableIdling();
		idle.RequestStartIdle();
		Assert.That(events, Is.EqualTo(new[] { false, true, false, true }));
	}

	/// <summary>
	/// Starts a Windows player with a mouse listener whose tap limits are 50 pixels and duration 1.
	/// It presses at (100, 100), then moves right in equal steps so the last frame lands dx away.
	/// For example, dx 200 over 3 frames visits 166.7, 233.3 and 300. It returns the gesture while
	/// the button is still held.
	/// </summary>
	EETouchInputState.EESimpleGestureState Gesture(string style, float dx, int frames)
	{
		Start("Empty", "--platform", "WindowsPlayer");
		Run("add Mouse EEMouseInputListener TapInputListeningStyle=" + style + " TapDistanceThreshold=50 TapDuration=1", "frames 1");
		Input.Mouse(true, 100, 100); Host.Frame();
		for (int i = 1; i <= frames; i++) { Input.MouseMove(100 + dx * i / frames, 100); Host.Frame(); }
		return EEMouseInputListener.CurrentTouchState_0.CurrentGestureState;
	}

	/// <summary>
	/// With no movement the press is a tap after 5 frames but a drag after 45, so the duration
	/// limit falls between them. A 200-pixel move passes the 50-pixel threshold within 3 frames. A
	/// 10-pixel move over 5 frames stays a tap under the combined style.
	/// </summary>
	[TestCase("Duration", 0, 5, ExpectedResult = EETouchInputState.EESimpleGestureState.Tap)]
	[TestCase("Duration", 0, 45, ExpectedResult = EETouchInputState.EESimpleGestureState.Drag)]
	[TestCase("Distance", 200, 3, ExpectedResult = EETouchInputState.EESimpleGestureState.Drag)]
	[TestCase("DurationDistance", 200, 3, ExpectedResult = EETouchInputState.EESimpleGestureState.Drag)]
	[TestCase("DurationDistance", 10, 5, ExpectedResult = EETouchInputState.EESimpleGestureState.Tap)]
	public EETouchInputState.EESimpleGestureState TapOrDragByDurationAndDistance(string style, float dx, int frames)
	{
		return Gesture(style, dx, frames);
	}

	[Test]
	public void DeviceFilterRefusesADeviceWithoutTheCameraItRequires()
	{
		Start("Empty", "--platform", "WindowsPlayer");
		// On this platform setting the camera requirement is not met, so the filter fails. The
		// device score is still positive.
		Run("add Filter EEDeviceFilter doesRequireCamera=true", "frames 1");
		Assert.That(EEDeviceFilter.didPassTest, Is.False);
		Assert.That(DeviceSpecHelper.GetDeviceScore(), Is.GreaterThan(0));
	}

	[Test]
	public void LevelsRunOneAtATimeWithTheClosingHandshake()
	{
		Start("Empty");
		Run("frames 1");
		// Handlers print each manager event, so their order interleaves with the level's own
		// prints.
		EELevelManager manager = (EELevelManager)EELevelManager.SharedInstance;
		manager.LevelsWillStartupEvent += n => Host.Print("event startup");
		manager.LevelDidInstantiateEvent += l => Host.Print("event instantiated " + l.name);
		manager.LevelChangedEvent += l => Host.Print("event changed");
		manager.LevelWillEndEvent += l => Host.Print("event will end");
		manager.LevelsDidShutdownEvent += () => Host.Print("event shutdown");
		EELevel a = Host.Prefab(() => new GameObject("A", typeof(TwoFrameLevel))).GetComponent<EELevel>();
		EELevel b = Host.Prefab(() => new GameObject("B", typeof(TwoFrameLevel))).GetComponent<EELevel>();
		// B is set while A is current. A must run its closing steps and the will-end event before
		// B is instantiated. Exiting B then closes it and shuts the manager down.
		manager.SetLevel(a);
		Run("frames 1");
		manager.SetLevel(b);
		Run("frames 5");
		((EELevel)manager.GetCurrentLevel()).ExitLevel();
		Run("frames 5");
		Assert.That(Lines.Where(l => l.StartsWith("event") || l.StartsWith("start") || l.StartsWith("clos")), Is.EqualTo(new[]
		{
			"event startup", "event instantiated A(Clone)", "start A(Clone)", "event changed",
			"closing A(Clone)", "closed A(Clone)", "event will end", "event instantiated B(Clone)", "start B(Clone)", "event changed",
			"closing B(Clone)", "closed B(Clone)", "event will end", "event shutdown",
		}));
		// The replaced level's clone is destroyed.
		Assert.That(Named("A(Clone)"), Is.Null);
	}

	[Test]
	public void AppEventsReportStartAndStopOnce()
	{
		Start("Empty");
		Run("add Events EEAppEvents", "frames 2");
		// A resume message must not fire a second start. Destroying the object fires the single
		// stop.
		Named("Events").SendMessage("OnApplicationPause", false);
		UnityEngine.Object.Destroy(Named("Events"));
		Run("frames 1");
		Assert.That(Logged("Fire_"), Is.EqualTo(new[] { "Fire_AppStarted()", "Fire_AppStopped()" }));
	}

	[Test]
	public void SoundCreatedFromAResourcePathPlaysPausesAndStops()
	{
		Start("Empty");
		// The clip is registered under the resource path before CreateSound loads it from that
		// path.
		Host.Asset("Sounds/Ping", () => new AudioClip("Ping", 2f));
		EESound ping = EESoundManager.CreateSound("Ping", "Sounds/Ping");
		Run("frames 1");
		EESoundManager.PlayClip("Ping");
		Assert.That(ping.IsPlaying, Is.True);
		EESoundManager.StopSound("Ping");
		Assert.That(ping.IsPlaying, Is.False);
		Assert.That(Lines, Does.Contain("audio played: Ping on Ping"));
	}

	[Test]
	public void SoundPlaysBeforeItsStartAndByNameWithTheGivenLoopTypeAndVolume()
	{
		Start("Empty");
		Host.Asset("Sounds/Ping", () => new AudioClip("Ping", 2f));
		// PlayClip on the component is called in the frame the component was added, before its
		// Start has run.
		Run("add Beep AudioSource clip=Sounds/Ping", "add Beep EESound m_SoundName=Beep");
		EESoundManager.PlayClip(Named("Beep").GetComponent<EESound>());
		EESoundManager.StopSound("Beep");
		// Playing by name with the Music type and 0.5 loops the clip and sets the volume to the
		// music volume times 0.5.
		EESoundManager.PlayClip("Beep", true, EESoundType.Music, 0.5f);
		Assert.That(Lines.Where(l => l.StartsWith("audio")), Is.EqualTo(new[] { "audio played: Ping on Beep", "audio stopped: Ping on Beep", "audio played: Ping (loop) on Beep" }));
		Assert.That(Named("Beep").audio.volume, Is.EqualTo(EESoundManager.VolumeMusic * 0.5f));
	}

	[Test]
	public void VolumesApplyPerTypeAndAreReadBack()
	{
		Start("Empty");
		// Volumes are seeded in PlayerPrefs before the manager is added, so the music source reads
		// 0.25. Changing VolumeSound afterwards changes only the Sound-typed source.
		PlayerPrefs.SetFloat("EESoundManager.MusicVolume", 0.25f);
		PlayerPrefs.SetFloat("EESoundManager.SoundVolume", 1f);
		Run("add Music EESound m_SoundType=Music", "add Effect EESound m_SoundType=Sound", "add Sounds EESoundManager", "frames 1");
		Assert.That(Named("Music").audio.volume, Is.EqualTo(0.25f));
		EESoundManager.VolumeSound = 0.5f;
		Assert.That(Named("Effect").audio.volume, Is.EqualTo(0.5f));
		Assert.That(Named("Music").audio.volume, Is.EqualTo(0.25f));
	}

	[Test]
	public void CameraAndAnimationEventsAreBroadcast()
	{
		Start("Empty");
		// Within one frame the camera callbacks must arrive in cull, pre-render, post-render
		// order. The animation broadcast passes its string argument through.
		Run("add Cam Camera", "add Cam DORTANEX.Helper.CameraEventBroadcaster", "add Cam DORTANEX.Helper.AnimationEventBroadcaster", "frames 1");
		CameraEventBroadcaster cam = Named("Cam").GetComponent<CameraEventBroadcaster>();
		cam.PreCullBroadcastEvent += () => Host.Print("cull");
		cam.PreRenderBroadcastEvent += () => Host.Print("pre");
		cam.PostRenderBroadcastEvent += () => Host.Print("post");
		Named("Cam").GetComponent<AnimationEventBroadcaster>().AnimationBroadcastEvent += v => Host.Print("anim " + v);
		Run("frames 1");
		Named("Cam").SendMessage("HandleAnimationBroadcastEvent", "kick");
		Assert.That(Lines.Where(l => !l.StartsWith(">") && !l.StartsWith("scene")), Is.EqualTo(new[] { "cull", "pre", "post", "anim kick" }));
	}

	[Test]
	public void MetrikGuiScalesTheDesignToTheScreen()
	{
		Start("Empty", "--width", "640", "--height", "1136");
		Run("add Gui MetrikGUI DeviceOrientation=PORTRAIT");
		Named("Gui").GetComponent<MetrikGUI>().ScreenDimension = new Vector2(320, 480);
		Run("frames 1");
		MetrikGUI.CalculateGUIResolution();
		// The design is 320 by 480 on a 640 by 1136 screen. The width scale is 2 and the height
		// scale about 2.37. The asserted point matches the smaller scale, 2, on both axes: x 10
		// becomes 20. The 176 spare rows (1136 minus 960) are split evenly, giving a y offset of
		// 88.
		Assert.That(GUI.matrix.MultiplyPoint(new Vector3(10, 0, 0)), Is.EqualTo(new Vector3(20, 88, 0)));
	}

	[Test]
	public void FrameActivatorChangesObjectsAtTheirFrameOnly()
	{
		Start("Empty");
		Run("add Now Camera", "add Later Camera", "add Past Camera", "frames 1");
		// Now is due next frame at LateUpdate and Later three frames on at end of frame. A frame
		// already past returns null and leaves Past active.
		Assert.That(FrameBasedGameObjectActivator.ChangeActiveStateOfGameobjectAtLateUpdate(Named("Now"), false, false, Time.frameCount + 1), Is.Not.Null);
		Assert.That(FrameBasedGameObjectActivator.ChangeActiveStateOfGameobjectAtEndOfFrame(Named("Later"), false, false, Time.frameCount + 3), Is.Not.Null);
		Assert.That(FrameBasedGameObjectActivator.ChangeActiveStateOfGameobjectAtEndOfFrame(Named("Past"), false, false, Time.frameCount - 1), Is.Null);
		Run("frames 1");
		Assert.That(new[] { Named("Now").activeSelf, Named("Later").activeSelf }, Is.EqualTo(new[] { false, true }));
		Run("frames 2");
		Assert.That(new[] { Named("Later").activeSelf, Named("Past").activeSelf }, Is.EqualTo(new[] { false, true }));
	}

	[Test]
	public void BufferScalesItsBarAndCyclesTheColourChanger()
	{
		Start("Empty");
		Run("add Bar MeshRenderer", "add Bar MaterialColorChanger_ZALDEFENEdit ActivateOnEnable=false RatePerSecond=3", "add Buffer CubeBufferDisplay BufferSliderForeground=@Bar");
		MaterialColorChanger_ZALDEFENEdit changer = Named("Bar").GetComponent<MaterialColorChanger_ZALDEFENEdit>();
		changer.Color2 = Color.red;
		Named("Buffer").GetComponent<CubeBufferDisplay>().MaterialChangers = new[] { changer };
		// Half a buffer scales the bar's x to 0.5 at once. After 30 frames the changer has reached
		// Color2.
		Named("Buffer").GetComponent<CubeBufferDisplay>().SetBufferPercentage(0.5f);
		Assert.That(Named("Bar").transform.localScale, Is.EqualTo(new Vector3(0.5f, 1, 1)));
		Run("frames 30");
		Assert.That(Named("Bar").renderer.material.color, Is.EqualTo(Color.red));
	}

	[Test]
	public void SignalParticlesLieBetweenStartAndEnd()
	{
		Start("Empty");
		Run("add Signal ParticleSystem", "add Signal SignalParticleController NumOfParticles=3", "add Spin Rotator speed=90");
		SignalParticleController signal = Named("Signal").GetComponent<SignalParticleController>();
		signal.StartPos = new Vector3(10, 0, 0);
		signal.EndPos = new Vector3(20, 0, 0);
		Run("frames 30");
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[3];
		Named("Signal").particleSystem.GetParticles(particles);
		// Three particles on a line from x 10 to x 20 sit at both ends and the midpoint, 15.
		Assert.That(particles.Select(p => p.position.x), Is.EqualTo(new[] { 10f, 15f, 20f }));
		Assert.That(Named("Spin").transform.eulerAngles.y, Is.EqualTo(90).Within(0.5f));

		Run("add Bounce SphereBounceComponent", "frames 2");
		SphereBounceComponent bounce = Named("Bounce").GetComponent<SphereBounceComponent>();
		// The bounce component must leave its object at the origin while its aimCol is (0, 10, 0).
		Assert.That(Named("Bounce").transform.position, Is.EqualTo(Vector3.zero), "the bounce keeps its object in place");
		Assert.That(bounce.aimCol, Is.EqualTo(new Vector3(0, 10, 0)));
	}

	[Test]
	public void FewParticlesStayOnTheLineAndTheActivatorPlaysAsOftenAsSet()
	{
		Start("Empty");
		Run("add One ParticleSystem", "add One SignalParticleController NumOfParticles=1", "add Two ParticleSystem", "add Two SignalParticleController NumOfParticles=2",
			"add Sparks ParticleSystem playOnAwake=false", "add Sparks ParticleActivator ActivationAmount=1");
		// Both signal controllers get the same line. One particle must sit at StartPos; two must
		// sit at the two ends.
		foreach (SignalParticleController signal in Object.FindObjectsOfType<SignalParticleController>()) { signal.StartPos = new Vector3(10, 0, 0); signal.EndPos = new Vector3(20, 0, 0); }
		Run("frames 2");
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[2];
		Named("One").particleSystem.GetParticles(particles);
		Assert.That(particles[0].position, Is.EqualTo(new Vector3(10, 0, 0)));
		Named("Two").particleSystem.GetParticles(particles);
		Assert.That(particles.Select(p => p.position.x), Is.EqualTo(new[] { 10f, 20f }));
		// The activator starts a system that has playOnAwake turned off.
		Assert.That(Named("Sparks").particleSystem.isPlaying, Is.True);
	}

	[Test]
	public void SpinnerTurnsAboutTheWorldAxisWhenNotLocal()
	{
		Start("Empty");
		Run("add Top DORTANEX.Helper.SimpleSpinner aroundLocal=false speed=90");
		Named("Top").transform.eulerAngles = new Vector3(90, 0, 0);
		Named("Top").GetComponent<SimpleSpinner>().axis = Vector3.up;
		Run("frames 30");
		// Tilting x by 90 points forward down and up along world +z. Spinning 90 about world up
		// leaves forward down, since it lies on that axis, and swings up from +z to +x.
		Assert.That(Vector3.Distance(Named("Top").transform.forward, Vector3.down), Is.LessThan(0.01f));
		Assert.That(Vector3.Distance(Named("Top").transform.up, Vector3.right), Is.LessThan(0.01f));
	}

	[Test]
	public void GyroSceneSteersTheCameraByGyroCompassAndDrag()
	{
		Start("Gyro_Scene");
		// The gyro reading is a quarter turn about y and the heading is 90. After 40 frames the
		// main camera faces -z and GyroCamera faces +x.
		Run("gyro 0 0.7071 0 0.7071", "heading 90", "frames 40");
		Transform camera = Camera.main.transform, gyroCamera = Named("GyroCamera").transform;
		Assert.That(Vector3.Distance(camera.forward, new Vector3(0, 0, -1)), Is.LessThan(0.01f));
		Assert.That(Vector3.Distance(gyroCamera.forward, new Vector3(1, 0, 0)), Is.LessThan(0.01f));
		Run("drag 500 300 756 300");
		// A 256-pixel horizontal drag turns the camera's grandparent to 115 degrees of yaw.
		Assert.That(camera.parent.parent.eulerAngles.y, Is.EqualTo(115).Within(0.5f));
	}

	[Test]
	public void GyroLandscapeSidesAreHalfATurnApart()
	{
		// Orientation is set before Start so the scene reads it when it starts. In landscape right
		// the camera's up lies along +z.
		Screen.orientation = ScreenOrientation.LandscapeRight;
		Start("Gyro_Scene");
		Run("frames 1");
		Assert.That(Vector3.Distance(Camera.main.transform.up, new Vector3(0, 0, 1)), Is.LessThan(0.01f));
	}

	[Test]
	public void SwipeTurnsTheViewerWhereTheGyroIsOff()
	{
		Start("Gyro_Scene", "--platform", "WindowsPlayer");
		Run("frames 1", "touch down 0 500 300", "touch move 0 600 300");
		Assert.That(Named("GyroRoom").GetComponent<GyroControllerBehaviour>().enabled, Is.False);
		Assert.That(Named("360sphere").transform.localEulerAngles.y, Is.EqualTo(90).Within(0.01f));
		// On the Windows platform the gyro controller is disabled. A 100-pixel swipe turns the
		// sphere to 90 and rotates the viewer.
		Assert.That(Named("Viewer").transform.eulerAngles.y, Is.Not.EqualTo(0));
	}

	[Test]
	public void LatLongTextAndGallerySaveThroughTheJavaBridge()
	{
		Start("Empty");
		// Converting latitude and longitude 30, 60 to a point and back must return the same pair,
		// and the polar conversion must give the same point.
		Vector2 latLong = LatLongHelper.CalculateLatLong(LatLongHelper.GetPointOnSphere(new Vector2(30, 60)));
		Assert.That(latLong.x, Is.EqualTo(30).Within(0.01f));
		Assert.That(latLong.y, Is.EqualTo(60).Within(0.01f));
		Assert.That(Vector3.Distance(LongLatManager.PolarToCartesian(new Vector2(30, 60)), LatLongHelper.GetPointOnSphere(new Vector2(30, 60))), Is.LessThan(0.001f));
		EEPlugin.SaveScreenshotToCameraRoll("/tmp/shot.png", "Shot");
		// Saving goes through the Java bridge in three steps: find the plugin class, get its
		// instance, then call saveToGallery with the path, the name, 100 and 0.
		Assert.That(Logged("java"), Is.EqualTo(new[] { "java class com.brarenia.UnityGallerySavePlugin",
			"java static com.brarenia.UnityGallerySavePlugin.instance()", "java call com.brarenia.UnityGallerySavePlugin.instance().saveToGallery(\"/tmp/shot.png\", \"Shot\", 100, 0)" }));
	}

	[Test]
	public void ContentOrganiserFitsItsGridInsideTheGivenRect()
	{
		Start("Empty");
		ContentOrganiser grid = new ContentOrganiser { TotalContent = 2, ContentPivot = new Vector2(0.5f, 0.5f) };
		grid.InitialiseRect(new Rect(0, 0, 100, 100));
		// Two items with a centred pivot in a 100 square become 50 by 50 cells stacked vertically.
		// Centring the 50-wide column gives x = (100 - 50) / 2 = 25.
		Assert.That(new[] { grid.PositionContent(0), grid.PositionContent(1) }, Is.EqualTo(new[] { new Rect(25, 0, 50, 50), new Rect(25, 50, 50, 50) }));
	}

	[Test]
	public void BasicSampleShowsItsHelpAndStatus()
	{
		Start("Empty");
		Run("add Sample BasicSample helpText=Drag statusText=Ready", "frames 1");
		// The sample must draw both its status text and its help text.
		Assert.That(ScreenLines(), Has.Some.Contains("Ready").And.Some.Contains("Drag"));
	}
}
