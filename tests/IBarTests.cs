/*
 * Drives the IBar kiosk through scripted table touches, keys and waits. It checks the touch
 * parser's cached touches, the calibration and viewport files saved under the data folder, the
 * globe camera, the scripts sent to the map web view and the analytics lines. Before each test,
 * NUnit runs the base class's setup and then this class's reset of the parser's statics. Kiosk
 * gives a test one chance to change components after the scene starts and before its first five
 * frames, so settings meant to shape startup go in that callback. The last two tests instead build
 * an older globe or a typewriter in the Empty scene from "add" commands.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using UnityEngine;

/// <summary>The iBar touch-table kiosk (IBar on WindowsPlayer, touches from the table) and the older globe orbit.</summary>
public class IBarTests : PlayerTest
{
	[SetUp]
	public void FreshTouchTable()
	{
		// The touch parser's statics last for the app's run; each test is a new run.
		foreach (string f in new[] { "initialised", "lastCapturedFrame" })
		{
			// GetField returns null for a name the parser no longer has, and SetValue then throws,
			// so a renamed static fails every test here at setup.
			FieldInfo field = typeof(TUIO_InputParser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
			// The object cast gives both arms one type, so false is boxed as a bool and -1 as an
			// int; each must match its field's type or SetValue throws.
			field.SetValue(null, f == "initialised" ? (object)false : -1);
		}
	}

	/// <summary>
	/// The callback runs after Start and before the five frames below, so values it sets are in
	/// place for those frames.
	/// </summary>
	void Kiosk(System.Action beforeFirstFrame = null)
	{
		Start("IBar", "--platform", "WindowsPlayer");
		if (beforeFirstFrame != null) beforeFirstFrame();
		Run("frames 5");
	}

	/// <summary>
	/// A tap is touch 1 going down and up at one point with no frame or wait command between;
	/// AHeldTouchIsNoTap shows a two-second hold does not count.
	/// </summary>
	void Tap(float x, float y) { Run("touch down 1 " + x + " " + y, "touch up 1 " + x + " " + y); }
	static T Find<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }
	/// <summary>
	/// Re-queried on every use, so it follows the scene again after a second Kiosk in the same
	/// test.
	/// </summary>
	static IBar_CameraController Cam { get { return Find<IBar_CameraController>(); } }
	/// <summary>
	/// Null when the web view was sent no script, which the no-map tests assert.
	/// </summary>
	string LastScript { get { return Lines.LastOrDefault(l => l.Contains("javascript:")); } }
	/// <summary>
	/// The data folder is new for each test but shared by both runs inside one test, so a second
	/// Kiosk reads what the first one saved.
	/// </summary>
	string ConfigFile(string name) { return Path.Combine(DataFolder, "Config", name); }

	[Test]
	public void TableTouchesAreCachedAndDrawnWhenAsked()
	{
		// The overlay is switched on before any frame, so the final screen lines include it.
		Kiosk(() => Find<TUIO_MonoUpdater>().displayGUI = true);
		Run("touch down 3 300 200", "touch move 3 310 200", "frames 1");

		// Single throws unless exactly one touch is cached.
		CachedTouch touch = TUIO_InputParser.ActiveTouches.Single();
		Assert.That(touch.TouchID, Is.EqualTo(3));
		// The y value is flipped against the 768-pixel screen height: 768 - 200 = 568, while x 310
		// passes through.
		Assert.That(touch.CurrentPos, Is.EqualTo(new Vector2(310, 568)));
		// TotalDelta is the move minus the down: (310 - 300, 200 - 200).
		Assert.That(touch.TotalDelta, Is.EqualTo(new Vector2(10, 0)));
		// The overlay prints the count of touches, 1, and a line for the first touch with its ID
		// 3.
		Assert.That(ScreenLines(), Has.Some.Contains("\"Touches:\n1\"").And.Some.Contains("\"0\n3\""));
	}

	[Test]
	public void CalibrationIsSavedToItsFileAndShownWithG()
	{
		Kiosk();
		Assert.That(File.ReadAllLines(ConfigFile("inputmod.txt")), Has.Length.EqualTo(7));

		// CentreXMod's offset slider (-4 to 4) spans x 136.5 to 409.6 and y 494 to 549: a click at x 290 sets about 0.5.
		Run("key G", "click 290 520", "hold LeftControl", "key S", "release LeftControl");
		// Ctrl+S wrote the file; row 1's second '|' field is CentreXMod's offset. Traced: (290 -
		// 136.5) / (409.6 - 136.5) ≈ 0.562 of the slider, and -4 + 8 × 0.562 ≈ 0.497.
		Assert.That(float.Parse(File.ReadAllLines(ConfigFile("inputmod.txt"))[1].Split('|')[1]), Is.EqualTo(0.5f).Within(0.01f));

		// Restarting on the same folder reloads the saved file, and G's panel shows the loaded
		// offset.
		Kiosk();
		Run("key G");
		Assert.That(ScreenLines(), Has.Some.Contains("CentreXMod: Offset: 0.49"));
	}

	[Test]
	public void CalibrationRemapsInsideAndOutsideItsZone()
	{
		// Both changes are made before the first frame, so both touches below pass through them.
		Kiosk(() =>
		{
			IBar_InputMod mod = Find<IBar_InputMod>();
			mod.CentreXMod.ScaleMod = 2;
			mod.LeftMod.OffsetMod = 0.1f;
		});
		// The zone is the middle 80%: x 102.4 to 921.6, centre 512.
		Run("touch down 1 522 384", "touch down 2 50 384", "frames 1");

		// The touches come back in ID order. Inside the zone, x is scaled about the centre: 512 +
		// (522 - 512) × 2 = 532. Touch 2 at 50 is left of the zone, and the expected 50 + 102.4
		// equals 0.1 of the 1024-pixel width added.
		Assert.That(TUIO_InputParser.ActiveTouches.Select(t => t.CurrentPosRaw.x), Is.EqualTo(new[] { 532f, 50 + 102.4f }).Within(0.01f));
	}

	[Test]
	public void OneFingerTurnsTheGlobeTwoZoomAndKeysMove()
	{
		Kiosk();
		// A 20-pixel drag is held past a second, then the finger is released; 30 frames later the
		// longitude is below the start view's 135.
		Run("touch down 1 512 384", "touch move 1 532 384", "wait 1.1", "touch up 1 532 384", "frames 30");
		Assert.That(Cam.GetCurrentLatLong().y, Is.LessThan(135f));

		float zoom = Cam.GetCurrentZoom();
		// Two fingers 64 pixels apart spread to 80, and after 60 frames the zoom has settled at
		// 0.25.
		Run("touch down 1 480 384", "touch down 2 544 384", "touch move 2 560 384", "frames 60");
		zoom = Cam.GetCurrentZoom();
		Assert.That(zoom, Is.EqualTo(0.25f).Within(0.01f));
		// A new finger with the one left down starts a new pinch from the current zoom.
		Run("touch up 2 560 384", "frames 5", "touch down 3 560 384", "frames 60");
		Assert.That(Cam.GetCurrentZoom(), Is.EqualTo(zoom).Within(0.01f));

		// With every finger up, a press of UpArrow moves the destination latitude from the start
		// view's -25 to -24.
		Run("touch up 1 480 384", "touch up 3 560 384", "hold UpArrow", "release UpArrow", "frames 30");
		Assert.That(Cam.GetDestinationLatLong().x, Is.EqualTo(-24f).Within(0.01f));
	}

	[Test]
	public void LeftAloneTheViewDriftsBackAndSpins()
	{
		Kiosk();
		// After key A and nine idle seconds the zoom is back at 0. Three seconds later the
		// latitude is above -25, the longitude is below 135 and the zoom has grown again.
		Run("key A", "wait 9");
		Assert.That(Cam.GetCurrentZoom(), Is.EqualTo(0f).Within(0.01f));

		Run("wait 3");
		Vector2 latLong = Cam.GetCurrentLatLong();
		Assert.That(latLong.x, Is.GreaterThan(-25f));
		Assert.That(latLong.y, Is.LessThan(135f));
		Assert.That(Cam.GetCurrentZoom(), Is.GreaterThan(0f));
	}

	[Test]
	public void TapOnTheGlobeOpensTheMapThereAndATouchOutsideClosesIt()
	{
		// One analytics server serves the whole test run, so this count marks where this test's
		// lines begin.
		int before = AnalyticsLog.Count;
		Kiosk();
		Run("wait 1");
		Tap(512, 384);
		// A tap at the screen centre sends the start view: latitude near -25, longitude 135, and 5
		// as the third argument.
		Assert.That(LastScript, Does.Contain("setlatlong(-24.99").And.Contain(", 135, 5)"));

		Run("frames 40");
		Assert.That(Lines, Has.Some.EqualTo("web view MapView shown"));
		Run("touch down 2 300 300", "touch move 2 320 300", "touch up 2 320 300");
		// While the map is shown, table touches reach it as mouse events; the 20-pixel move from
		// 300 to 320 arrives as 44 to 64.
		Assert.That(Lines, Has.Some.Contains("mouse down 0 at 44,340").And.Some.Contains("mouse up 0 at 64,340"));
		// Two fingers 64 pixels apart spread to 124 in one frame, and the map's zoom goes from 5
		// to 6.
		Run("touch down 1 480 384", "touch down 2 544 384", "touch move 1 450 384", "touch move 2 574 384", "frames 1");
		Assert.That(LastScript, Does.EndWith("setzoom(6)"));
		Run("touch up 1 450 384", "touch up 2 574 384");

		// A tap at 100,100 lies outside the map and closes it.
		Tap(100, 100);
		Run("frames 40");
		Assert.That(Lines, Has.Some.EqualTo("web view MapView hidden"));
		// Analytics lines arrive at the server asynchronously, so frames run until four new ones
		// exist before the text is matched.
		RunUntil(() => AnalyticsLog.Count >= before + 4);
		Assert.That(string.Join("\n", AnalyticsLog.Skip(before)), Does.Contain("webview.opened").And.Contain("webview.latlongreq").And.Contain("webview.closed"));
	}

	[Test]
	public void NoMapIsAskedForWhileTheRecreatedViewLoads()
	{
		// The recreation lasts 3 seconds and only 3 are waited, so the tap lands while the view is
		// still being rebuilt.
		Kiosk(() => Find<IBar_WebViewController>().ResetWebViewDuration = 3);
		Run("wait 3");
		Tap(512, 384);
		Assert.That(LastScript, Is.Null);
	}

	[Test]
	public void UnderACommaDecimalLocaleNodesSitRightAndTheMapIsAskedWithDots()
	{
		System.Globalization.CultureInfo was = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma. The finally block restores the old culture so later
		// tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Kiosk();
			Assert.That(LatLongHelper.CalculateLatLong(GameObject.Find("Tokyo HQ").transform.position, new Vector2(0, 90)).x, Is.EqualTo(35.69f).Within(0.01f));
			Run("wait 1");
			Tap(512, 384);
			// The expected text matches the invariant-culture test, so coordinates still go into
			// the script with dots.
			Assert.That(LastScript, Does.Contain("setlatlong(-24.99").And.Contain(", 135, 5)"));
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = was; }
	}

	[Test]
	public void AHeldTouchIsNoTap()
	{
		Kiosk();
		// The same centre point as a tap, but a two-second hold sends nothing.
		Run("touch down 1 512 384", "wait 2", "touch up 1 512 384");
		Assert.That(LastScript, Is.Null);
	}

	[Test]
	public void TapLatLongMatchesTheCameraWithAnOffsetAndAMovedCentre()
	{
		Kiosk(() =>
		{
			// The globe, the world centre and an offset are changed before any frame. The camera
			// is then moved to -25,135 and given a second to arrive.
			GameObject.Find("Globe").transform.position = new Vector3(100, 20, -30);
			Find<IBar_WorldInformation>().WorldCentre = new Vector3(100, 20, -30);
			Find<IBar_WorldInformation>().LatLongOffset = new Vector2(10, 40);
		});
		Cam.MoveTo(new Vector2(-25, 135));
		Run("wait 1");
		Assert.That(Cam.GetCurrentLatLong(), Is.EqualTo(new Vector2(-25, 135)));

		Tap(512, 384);
		Assert.That(LastScript, Does.Contain("setlatlong(-2").And.Contain(", 13"));
		// Splitting on '(' ',' ')' leaves the function name at index 0 and the latitude and
		// longitude at 1 and 2; float.Parse here uses the current culture.
		string[] parts = LastScript.Split('(', ',', ')');
		Assert.That(float.Parse(parts[1]), Is.EqualTo(-25f).Within(0.1f));
		Assert.That(float.Parse(parts[2]), Is.EqualTo(135f).Within(0.1f));
	}

	[Test]
	public void GlobeButtonsToggleNodesAndMoveTheCamera()
	{
		Kiosk();
		// The HQ button hides its nodes. GameObject.Find returns null for inactive objects, so
		// Tokyo HQ reads null, the button turns grey and every ElteraHQ node is inactive.
		Tap(113, 650);
		Assert.That(GameObject.Find("Tokyo HQ"), Is.Null);
		Assert.That(Named("Button HQ").renderer.material.color, Is.EqualTo(Color.grey));
		Assert.That(Find<IBar_ContentCreator>().GetGameObjectsForNodeType(IBar_Data_Node.IBar_NodeType.ElteraHQ).All(n => !n.activeSelf));

		// A second button moves the camera to 50,10 at zoom 0.2 within three seconds and sends no
		// map script.
		Tap(113, 517);
		Run("wait 3");
		Assert.That(Cam.GetCurrentLatLong(), Is.EqualTo(new Vector2(50, 10)));
		Assert.That(Cam.GetCurrentZoom(), Is.EqualTo(0.2f).Within(0.01f));
		Assert.That(LastScript, Is.Null);
	}

	[Test]
	public void HQNodesAndRingsArePlacedOnTheGlobe()
	{
		Kiosk();
		// The direct children of Nodes: five HQs and four other sites. Tokyo sits 50 from the
		// origin at latitude 35.69, and twelve Ring(Clone) objects exist.
		GameObject[] nodes = GameObject.Find("Nodes").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.That(nodes.Select(n => n.name), Is.EquivalentTo(new[] { "Melbourne HQ", "Tokyo HQ", "Singapore HQ", "London HQ", "New York HQ", "Sydney", "Perth", "Shanghai", "Mumbai" }));
		Transform tokyo = nodes.First(n => n.name == "Tokyo HQ").transform;
		Assert.That(tokyo.position.magnitude, Is.EqualTo(50f).Within(0.01f));
		Assert.That(LatLongHelper.CalculateLatLong(tokyo.position, new Vector2(0, 90)).x, Is.EqualTo(35.69f).Within(0.01f));
		Assert.That(Host.Objects.Count(g => g.name == "Ring(Clone)"), Is.EqualTo(12));
	}

	[Test]
	public void ViewportTrimAndFlipAreSavedAndTheLogoFitsItsSlot()
	{
		Kiosk();
		// A first run writes 0|0|0|0|1; holding Ctrl, the W press sets the first field and U
		// clears the last.
		Assert.That(File.ReadAllText(ConfigFile("viewport.txt")).Trim(), Is.EqualTo("0|0|0|0|1"));
		Run("hold LeftControl", "hold W", "release W", "key U", "release LeftControl");
		Assert.That(File.ReadAllText(ConfigFile("viewport.txt")).Trim(), Is.EqualTo("1|0|0|0|0"));

		Vector3 logo = GameObject.Find("Logo").transform.position;
		// The logo is drawn past x 900 of the 1024-pixel width, at depth 10.
		Assert.That(Find<IBar_UIContentPlacer>().UICam.WorldToScreenPoint(logo).x, Is.GreaterThan(900f));
		Assert.That(logo.z, Is.EqualTo(10f).Within(0.01f));
	}

	[Test]
	public void HousekeepingHidesEditorPartsAndReportsToAnalytics()
	{
		int before = AnalyticsLog.Count;
		Kiosk(() =>
		{
			// Both timers repeat every second, so waiting 1.2 seconds gives each of them a chance
			// to fire.
			Find<IBar_AppTimer>().RepeatDuration = 1;
			Find<IBar_TimedMessagePerformer>().RepeatDuration = 1;
		});
		Assert.That(GameObject.Find("Editor Helpers"), Is.Null);
		// The Platform Deactivator object remains but no longer has its component.
		Assert.That(Host.Objects.Any(g => g.name == "Platform Deactivator" && g.GetComponent<IBar_PlatformDeactivator>() == null));
		Run("wait 1.2");
		// Frames run until three analytics lines arrive: started, running and a timed message.
		RunUntil(() => AnalyticsLog.Count >= before + 3);
		Assert.That(string.Join("\n", AnalyticsLog.Skip(before)), Does.Contain("app.started").And.Contain("app.running").And.Contain("app.message"));
	}

	[Test]
	public void OlderGlobeOrbitsTypesHQNamesAndIdles()
	{
		Start("Empty");
		// Sydney_HQ is given a larger sphere than Earth, and the five-step drag runs after two
		// frames so the globe components have started.
		Run("add Earth SphereCollider radius=0.5", "add Sydney_HQ SphereCollider radius=0.6", "add SoundTemplate Sound _SoundName=",
			"add Sounds SoundManager _SoundObject=@SoundTemplate", "add Cam Camera", "add Writer TextMesh", "add Writer MeshRenderer", "add Writer TypeWriter isRandomNumberChanger=true _RefreshSpeed=1",
			"add Globe TECIBarGUI earth=@Earth mainAppCamera=@Cam typeWriter=@Writer ibarInterfaceElements=@Writer",
			"add Globe FingerGestures", "add Globe IbarIdleController idleTimerMax=5", "frames 2", "drag 500 400 600 400 5");
		Transform cam = GameObject.Find("Cam").transform;
		// The camera's x equals 1.5 × sin 20° ≈ 0.513, where a point 1.5 from the centre turned 20
		// degrees would be.
		Assert.That(cam.position.x, Is.EqualTo(1.5f * Mathf.Sin(20 * Mathf.Deg2Rad)).Within(0.01f));

		Run("click 512 384", "wait 2");
		// With isRandomNumberChanger on, the hit's name is followed by generated characters in the
		// fixed pattern.
		Assert.That(GameObject.Find("Writer").GetComponent<TextMesh>().text, Does.Match("^Sydney_HQ[A-Z]([0-9][A-Z]{2}){3}[0-9][A-Z]$"));

		Vector3 before = cam.position;
		// idleTimerMax is 5, so after six idle seconds the camera must have moved.
		Run("wait 6");
		Assert.That(cam.position, Is.Not.EqualTo(before));
		// A still larger Eltera sphere makes the same click open a URL.
		Run("add Eltera SphereCollider radius=0.7", "click 512 384");
		Assert.That(Lines, Has.Some.Contains("URL opened"));
	}

	[Test]
	public void TheStartMessageIsTypedWithoutRandomLettersOverIt()
	{
		Start("Empty");
		Run("add SoundTemplate Sound _SoundName=", "add Sounds SoundManager _SoundObject=@SoundTemplate", "add Writer TextMesh",
			"add Writer TypeWriter _Text=HQ newText=Sydney autoStart=true isStarting=true isRandomNumberChanger=true _RefreshSpeed=0.1", "wait 5.3");
		string text = Named("Writer").GetComponent<TextMesh>().text;
		Assert.That(text, Is.Not.Empty);
		// The text must be a prefix of "Sydney", so no random letter may have replaced a typed
		// one.
		Assert.That("Sydney", Does.StartWith(text));
	}
}
