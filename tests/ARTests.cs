/*
 * Drives the player through scripted commands to check the AR scenes: tracking toggles each
 * target's frame, found markers load and swap modules, the CSU markers open a link or play a video
 * and log analytics events, and full-screen video reports its end. Each test loads a scene with
 * Start, steps it with Run or RunUntil commands such as found, lost and frames, and then checks
 * scene objects, the Lines output or AnalyticsLog.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 30 to 33: Vuforia plumbing, the AR module framework, the CSU markers and full-screen video.</summary>
public class ARTests : PlayerTest
{

	/// <summary>
	/// Gets a component from the object that Named returns. It is used to change a module setting
	/// after Start and before the first frame runs, so the change is in place before any marker is
	/// found.
	/// </summary>
	static T Module<T>(string name) where T : Component { return Named(name).GetComponent<T>(); }

	/// <summary>The app from its start to the CSU markers, with the data set loaded.</summary>
	void StartAtTheCsuMarkers()
	{
		// The CMS address is Unreachable, so no sync answer arrives, and RunUntil waits until the
		// app has moved on to Main anyway.
		Start("SyncScene", "--cms", Unreachable);
		RunUntil(() => Application.loadedLevelName == "Main");
		Run("load AR_ElteraCSU", "frames 2");
	}

	[Test]
	public void TargetsLoseTheirPreviewGetTheirMaskAndShowTheirFrameOnlyWhileTracked()
	{
		Start("AR_QualaRen2");
		Run("frames 1");
		// The frame is looked up once, before any lost or found command, so the same object is
		// checked in both states.
		GameObject frame = Named("Marker1").transform.FindChild("Frame").gameObject;

		// After one frame the marker has lost its preview mesh components, while the occluder
		// carries the DepthMask material.
		Assert.That(Named("Marker1").GetComponent<MeshRenderer>(), Is.Null);
		Assert.That(Named("Marker1").GetComponent<MeshFilter>(), Is.Null);
		Assert.That(Named("Occluder").renderer.sharedMaterial.name, Is.EqualTo("DepthMask"));
		Run("lost Marker1");
		// While the marker is lost, neither the renderer nor the collider may be on; once it is
		// found, both must be on.
		Assert.That(frame.renderer.enabled || frame.collider.enabled, Is.False);
		Run("found Marker1");
		Assert.That(frame.renderer.enabled && frame.collider.enabled, Is.True);
		Assert.That(Lines, Does.Contain("Trackable Marker1 found"));
	}

	[Test]
	public void FoundMarkerLoadsItsModuleUnderItAndLostMarkerHidesIt()
	{
		Start("AR_QualaRen2");
		Run("frames 1", "found Marker1", "frames 1");
		GameObject module = Named("Module1");

		// One frame after found, the module is active, holds a clone of its content and sits
		// exactly at the marker's position.
		Assert.That(module.activeSelf, Is.True);
		Assert.That(module.transform.FindChild("Content1(Clone)"), Is.Not.Null);
		Assert.That(module.transform.position, Is.EqualTo(Named("Marker1").transform.position));
		Run("lost Marker1");
		Assert.That(module.activeSelf, Is.False);
	}

	[Test]
	public void AnotherMarkerSwapsTheModuleUnlessTheCurrentOneCantBeReplaced()
	{
		Start("AR_QualaRen2");
		// Marker2 is found while Module1 is showing. After Marker2 is lost, Module1 has no
		// children, yet Module2 stays active.
		Run("frames 1", "found Marker1", "found Marker2", "frames 1", "lost Marker2");
		Assert.That(Named("Module1").transform.childCount, Is.EqualTo(0));
		Assert.That(Named("Module2").activeSelf, Is.True, "a module that stays on lost is shown on found");
		Assert.That(Named("Module2").transform.FindChild("Content2(Clone)"), Is.Not.Null);

		// Start reloads the scene, so this half begins with a fresh Module1 whose replace flag is
		// cleared before any frame runs.
		Start("AR_QualaRen2");
		Module<DORTANEX.AR.ARModule_Basic>("Module1").ModuleCanBeReplacedByOtherModule = false;
		Run("frames 1", "found Marker1", "found Marker2", "frames 1");
		Assert.That(Named("Module1").transform.FindChild("Content1(Clone)"), Is.Not.Null);
		Assert.That(Named("Module2").activeSelf, Is.False);
	}

	[Test]
	public void CsuMarkerOpensItsLinkOrPlaysItsVideoAndEachEventIsLogged()
	{
		// AnalyticsLog is read only from this index on, so entries logged before this test are
		// ignored.
		int before = AnalyticsLog.Count;
		StartAtTheCsuMarkers();
		// The CSU data set places exactly two markers under Markers.
		Assert.That(Named("Markers").transform.childCount, Is.EqualTo(2));
		Run("found Marker1", "found Marker2", "frames 5");

		Assert.That(Lines, Does.Contain("URL opened: http://example.com/csu/marker1"));
		Assert.That(Lines, Does.Contain("movie played: http://example.com/csu/marker2.mp4 (Full, AspectFit)"));
		Assert.That(ElteraCSUTrackableEventHandler.GetVideoPlaying(), Is.True);
		Assert.That(ScreenLines().Last(), Does.Contain("CSUOverlay").And.Contain("alpha"), "the overlay fades while the video plays");
		RunUntil(() => !ElteraCSUTrackableEventHandler.GetVideoPlaying());
		// Waits for at least six new entries, keeps only those tagged CSU, and checks that each
		// expected event name is among them, in any order.
		RunUntil(() => AnalyticsLog.Count >= before + 6);
		string[] events = AnalyticsLog.Skip(before).Where(l => l.Contains("log[a]=CSU")).ToArray();
		foreach (string e in new[] { "app.started", "marker.used", "url.launched", "vid.launched" })
			Assert.That(events.Any(l => l.Contains("log[e]=" + e)), Is.True, e);
	}

	[Test]
	public void MarkerWithNeitherLinkNorVideoReportsTheFailure()
	{
		int before = AnalyticsLog.Count;
		StartAtTheCsuMarkers();
		// A third marker is added at run time with a trackable name but no link or video, and is
		// then found.
		Run("add Marker3 ImageTargetBehaviour mTrackableName=Marker3", "add Marker3 ElteraCSUTrackableEventHandler", "frames 1", "found Marker3");

		RunUntil(() => AnalyticsLog.Skip(before).Any(l => l.Contains("log[e]=marker.failed")));
		Assert.That(AnalyticsLog.Skip(before).Any(l => l.Contains("log[e]=marker.failed") && l.Contains("log[m]=Marker3")), Is.True);
		// The failed marker must produce neither a URL line nor a movie line.
		Assert.That(Lines.Any(l => l.StartsWith("URL opened") || l.StartsWith("movie played")), Is.False);
	}

	[Test]
	public void FullScreenVideoSendsFinishToItsReceiverByPath()
	{
		Start("Empty");
		Run("add Receiver ElteraCSUTrackableEventHandler", "frames 1");
		// Init is called directly; the expected output shows that false gives Hidden controls and
		// that the chosen Fill mode is passed through.
		Video_FullScreenBinding.Init("clip.mp4", false, "Receiver", "OnVideoFinished", FullScreenMovieScalingMode.Fill);

		Assert.That(Lines.Last(), Is.EqualTo("movie played: clip.mp4 (Hidden, Fill)"));
		// The finish message goes to the object named Receiver, calling its OnVideoFinished
		// method. One more frame passes before the check that no VideoCoroutine object is left.
		RunUntil(() => Lines.Contains("ElteraCSUTrackableEventHandler.OnVideoFinished"), 1);
		Run("frames 1");
		Assert.That(Host.Objects.Any(g => g.name == "VideoCoroutine"), Is.False);
	}

	[Test]
	public void OnIPhoneTheVideoIsLeftToTheNativePlayer()
	{
		// On the iPhone platform, Init prints no movie line and creates no VideoCoroutine object.
		Start("Empty", "--platform", "IPhonePlayer");
		Video_FullScreenBinding.Init("clip.mp4", false, "Receiver", "OnVideoFinished", FullScreenMovieScalingMode.Fill);

		Assert.That(Lines.Any(l => l.StartsWith("movie played")), Is.False);
		Assert.That(Host.Objects.Any(g => g.name == "VideoCoroutine"), Is.False);
	}
}
