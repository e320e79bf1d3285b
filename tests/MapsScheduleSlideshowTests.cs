/*
 * Drives the full app from SyncScene with an unreachable CMS to the Sydney map scene, and checks
 * its floor image, its hotspots, the 360 room a hotspot opens, the tabs and the pan caps. The
 * scheduler is driven both by direct calls with fixed times and by real frames. The slideshow and
 * EESlider are built in the Empty scene and read back from the GUI's screen lines. Click projects
 * a world point through the main camera into a click command.
 */
using System;
using System.Globalization;
using System.Linq;
using Interface;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 15 to 17: the venue map scenes, the daily schedule and the texture slideshow.</summary>
public class MapsScheduleSlideshowTests : PlayerTest
{
	void Click(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// The invariant culture keeps the click command's decimals as dots under any locale.
		Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	/// <summary>The app from its start to the Sydney map, opened from the menu's Innovation Bar cube.</summary>
	void StartAtTheSydneyMap()
	{
		Start("SyncScene", "--cms", Unreachable);
		RunUntil(() => Application.loadedLevelName == "Main");
		CubeBehaviour menu = UnityEngine.Object.FindObjectOfType<CubeBehaviour>();
		RunUntil(() => menu.state is CubeBehaviour.IdleState);
		Transform ring = menu.ItemCubesManager.ContentParentTransform, bar = Named("INNOVATION BAR|7").transform;
		// The ring turns 5 degrees a step, at most 72 steps or one full turn, until the cube has a
		// smaller z than the ring's centre and is within 5 units of it in x.
		for (int i = 0; i < 72 && !(bar.position.z < ring.position.z && Mathf.Abs(bar.position.x - ring.position.x) < 5); i++) menu.ItemCubesManager.IncrementYaw(5);
		Click(bar.position);
		RunUntil(() => menu.state is CubeBehaviour.MenuState);
		Click(Named("ZALDEFENMap|1").transform.position);
		// RunUntil counts 30 frames a second, so this allows 150 frames.
		RunUntil(() => Application.loadedLevelName == "MapScene_Sydney", 5);
		Run("frames 2");
	}

	[Test]
	public void MapShowsItsImageAndHotspotsAndAHotspotOpensItsThreeSixtyRoom()
	{
		StartAtTheSydneyMap();
		MapSceneManager map = UnityEngine.Object.FindObjectOfType<MapSceneManager>();
		// The map's floor texture is 8 wide, and the Lounge hotspot's collider child is named "1".
		Assert.That(map.MapFloorMaterial.mainTexture.width, Is.EqualTo(8));
		GameObject lounge = Named("Lounge");
		Assert.That(lounge.transform.position, Is.EqualTo(new Vector3(3, 0, -1)));
		Assert.That(lounge.GetComponentInChildren<Collider>().name, Is.EqualTo("1"));

		Click(lounge.GetComponentInChildren<Collider>().transform.position);
		Run("wait 1");
		Assert.That(UnityEngine.Object.FindObjectOfType<GyroControllerBehaviour>(), Is.Not.Null);
		// The room adds a "360: Lounge" tab; the clicks at y 730 (y up) hit the tab row.
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"360: Lounge\""));

		Run("click 128 730", "wait 2");
		Assert.That(UnityEngine.Object.FindObjectOfType<GyroControllerBehaviour>(), Is.Null);

		Run("click 38 730", "frames 1");
		Assert.That(Application.loadedLevelName, Is.EqualTo("Main"));
	}

	[Test]
	public void LeavingARoomByItsOwnTabTakesTheTabAway()
	{
		StartAtTheSydneyMap();
		Click(Named("Lounge").GetComponentInChildren<Collider>().transform.position);
		// Closing the room through its own tab removes the tab as well as the room.
		Run("wait 1", "click 264 730", "wait 2");
		Assert.That(UnityEngine.Object.FindObjectOfType<GyroControllerBehaviour>(), Is.Null);
		Assert.That(ScreenLines(), Has.None.EndsWith("\"360: Lounge\""));
	}

	[Test]
	public void DraggingPansTheMapWithinItsCaps()
	{
		StartAtTheSydneyMap();
		// A 200-pixel drag to the right pans the camera between x 0 and the cap of 4, and it keeps
		// gliding after release.
		Run("drag 400 300 600 300 4");
		float x = Camera.main.transform.position.x;
		Assert.That(x, Is.GreaterThan(0f).And.LessThanOrEqualTo(4f));
		Run("wait 1");
		Assert.That(Camera.main.transform.position.x, Is.GreaterThan(x), "the pan glides on after the finger lifts");
		// Two full-width drags would pass the cap, so x stops at 4 and z stays 0.
		Run("drag 100 300 900 300 4", "drag 100 300 900 300 4", "wait 2");
		Assert.That(Camera.main.transform.position.x, Is.EqualTo(4f));
		Assert.That(Camera.main.transform.position.z, Is.EqualTo(0f));
	}

	/// <summary>
	/// Counts calls so the test can see each scheduled run.
	/// </summary>
	class Task : ScheduleItemBehaviour
	{
		public int runs;
		public override void PerformScheduledTask() { runs++; }
	}

	[Test]
	public void ScheduledItemRunsOnceADayAtOrAfterItsTime()
	{
		Start("Empty");
		GameObject scheduler = new GameObject("Scheduler", typeof(ScheduleControllerBehaviour));
		Task task = scheduler.AddComponent<Task>();
		task.DesiredRunTimeInfo = new ScheduleInfo(9, 30, 0);
		var controller = scheduler.GetComponent<ScheduleControllerBehaviour>();

		// At 9:29:59 the task has not run. It runs at 9:30, not again at 18:00 the same day, and
		// runs once more the next day at 9:31.
		controller.CheckAttachedScheduledItems(new DateTime(2026, 3, 2, 9, 29, 59));
		Assert.That(task.runs, Is.EqualTo(0));
		controller.CheckAttachedScheduledItems(new DateTime(2026, 3, 2, 9, 30, 0));
		controller.CheckAttachedScheduledItems(new DateTime(2026, 3, 2, 18, 0, 0));
		Assert.That(task.runs, Is.EqualTo(1));
		// The key "SchedItem." plus the type name stores the ticks of the time passed in, not the
		// wall clock.
		Assert.That(PlayerPrefs.GetString("SchedItem." + typeof(Task)), Is.EqualTo(new DateTime(2026, 3, 2, 9, 30, 0).Ticks.ToString()));
		controller.CheckAttachedScheduledItems(new DateTime(2026, 3, 3, 9, 31, 0));
		Assert.That(task.runs, Is.EqualTo(2));

		// The check setting becomes 0,0,1 and the run time midnight. With the saved run deleted,
		// frames alone must run the task within two seconds.
		controller.ScheduleCheckInfo = new ScheduleInfo(0, 0, 1);
		task.DesiredRunTimeInfo = new ScheduleInfo(0, 0, 0);
		PlayerPrefs.DeleteKey("SchedItem." + typeof(Task));
		Run("wait 2");
		Assert.That(task.runs, Is.EqualTo(3));
	}

	[Test]
	public void SlideshowLaysTexturesSideBySideAndDragsWithinItsBounds()
	{
		Start("Empty");
		Run("add Slides SlideshowController TexturesToShow=Interface/Textures/White,Interface/Textures/BlueFan,Interface/Textures/Arrow ContentSpacing=10", "frames 2");
		// Each texture is 768 wide. The middle one sits at (1024 - 768) / 2 = 128 and its
		// neighbours at 128 ± (768 + 10), giving -650 and 906.
		Assert.That(ScreenLines().Where(l => l.StartsWith("texture")), Is.EqualTo(new[] { "texture (-650, 0, 768, 768) \"White\"", "texture (128, 0, 768, 768) \"BlueFan\"", "texture (906, 0, 768, 768) \"Arrow\"" }));

		// Three leftward drags end on Arrow, the last texture, in the middle; three rightward ones
		// end back on White.
		Run("drag 900 400 100 400 4", "drag 900 400 100 400 4", "drag 900 400 100 400 4");
		Assert.That(ScreenLines(), Has.Member("texture (128, 0, 768, 768) \"Arrow\""));
		Run("drag 100 400 900 400 4", "drag 100 400 900 400 4", "drag 100 400 900 400 4");
		Assert.That(ScreenLines(), Has.Member("texture (128, 0, 768, 768) \"White\""));
	}

	class InfoSlides : MonoBehaviour
	{
		public EESlider slider;
		/// <summary>
		/// The slider is drawn over the whole screen in every OnGUI pass.
		/// </summary>
		void OnGUI() { slider.DrawSlider(new Rect(0, 0, Screen.width, Screen.height)); }
	}

	[Test]
	public void SlidesFromInfosCallTheSlidersCallbackUnlessTheyHaveTheirOwn()
	{
		Start("Empty");
		var pressed = new System.Collections.Generic.List<string>();
		// The first info has no callback; the second has its own and the name "Own".
		var infos = new System.Collections.Generic.List<EESlider.EESliderInfo> { new EESlider.EESliderInfo(Resources.Load("Interface/Textures/White") as Texture), new EESlider.EESliderInfo(Resources.Load("Interface/Textures/Arrow") as Texture, "Own", n => pressed.Add("own " + n)) };
		new GameObject("Slides").AddComponent<InfoSlides>().slider = new EESlider(infos, n => pressed.Add(n));
		Run("frames 1");
		ClickWidget("\"White\"");
		ClickWidget("\"Arrow\"");
		// The slider's callback receives the texture's name, "White", while the own callback
		// receives "Own".
		Assert.That(pressed, Is.EqualTo(new[] { "White", "own Own" }));
	}
}
