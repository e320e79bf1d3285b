/*
 * Boots SyncScene with an unreachable CMS so the shipped snapshot is the data, waits for Main and
 * the cube ring's IdleState, then opens categories and items. Cubes are tapped by projecting their
 * positions into screen clicks. Results are read from the menu's state objects, the GUI's screen
 * lines and the logged audio, movie, URL and scene lines. Quitters and navigation tabs are tested
 * alone in the Empty scene. The data adapter's coroutines are called directly and drained with
 * MoveNext, so their callbacks run before the helper returns.
 */
using System.Globalization;
using System.Linq;
using Interface;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 12 to 14: the cube menu, opening items, navigation; and the data adapter's rules.</summary>
public class MenuTests : PlayerTest
{
	/// <summary>
	/// Re-queried on every use, so it finds the new menu after a restart within one test.
	/// </summary>
	CubeBehaviour Menu { get { return Object.FindObjectOfType<CubeBehaviour>(); } }

	/// <summary>The app from its start (the CMS unreachable, so the snapshot is the data) until the ring is idle.</summary>
	void StartAtTheRing(params string[] options)
	{
		// Extra options are appended after the unreachable CMS address.
		Start("SyncScene", new[] { "--cms", Unreachable }.Concat(options).ToArray());
		RunUntil(() => Application.loadedLevelName == "Main");
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
	}

	void Tap(GameObject target)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
		Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	/// <summary>Taps a category cube (turned to the front of the ring first) and waits for its items on the wall.</summary>
	void OpenCategory(string cube)
	{
		Transform ring = Menu.ItemCubesManager.ContentParentTransform, target = Named(cube).transform;
		// The ring turns 5 degrees a step, at most 72 steps or one full turn, until the cube has a
		// smaller z than the ring's centre and is within 5 units of it in x, so the tap can hit
		// it.
		for (int i = 0; i < 72 && !(target.position.z < ring.position.z && Mathf.Abs(target.position.x - ring.position.x) < 5); i++) Menu.ItemCubesManager.IncrementYaw(5);
		Tap(Named(cube));
		RunUntil(() => Menu.state is CubeBehaviour.MenuState);
	}

	/// <summary>A GUI button by its rect's left and top and its size, clicked in screen pixels (y up).</summary>
	[Test]
	public void RingDropsInSpinsOnADragAndACategoryFoldsOntoTheWall()
	{
		Start("SyncScene", "--cms", Unreachable);
		RunUntil(() => Application.loadedLevelName == "Main");
		Run("frames 1");
		// The spinner is drawn in the first frame after Main loads, before the ring is idle.
		Assert.That(ScreenLines(), Has.Some.Contains("\"LoadingSpinner2\""));
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		// The nine category cubes are named TITLE|id, in ring order.
		Assert.That(Menu.ItemCubeList.Select(c => c.name), Is.EqualTo(new[] { "NEWS|1", "ROOM FEATURES|2", "CASE STUDIES|3", "PARTNERS|4", "APPS|5", "EVENTS|6", "INNOVATION BAR|7", "ENGAGEMENT CENTRE|8", "BOOKINGS|9" }));
		Assert.That(Lines, Has.Member("audio played: Wind (loop) on Sounds"));

		OpenCategory("NEWS|1");
		Assert.That(Named("ZALDEFENNews|1").tag, Is.EqualTo("Article"));
		Assert.That(Named("ZALDEFENNews|2").GetComponentInChildren<UILabel>().text, Is.EqualTo("New exhibit"));
		Run("wait 1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"NEWS\""));

		// The 77-pixel button in the top-left corner is clicked at (38.5, 768 - 38.5 = 729.5) in
		// y-up pixels and returns to the ring.
		ClickGUI(0, 0, 77, 77);
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		// The category cube is active again and back under ItemCubeYaw.
		Assert.That(Named("NEWS|1").activeSelf && Named("NEWS|1").transform.parent == Named("ItemCubeYaw").transform, Is.True);

		Quaternion before = Named("ItemCubeYaw").transform.localRotation;
		// A 400-pixel drag turns the ring by more than 5 degrees.
		Run("drag 300 400 700 400 5", "frames 5");
		Assert.That(Quaternion.Angle(before, Named("ItemCubeYaw").transform.localRotation), Is.GreaterThan(5f));
	}

	void OpenItem(string item)
	{
		Tap(Named(item));
		// Waits through the menu and both fetch states, then gives the item a second to appear.
		RunUntil(() => !(Menu.state is CubeBehaviour.MenuState || Menu.state is CubeBehaviour.FetchAticleState || Menu.state is CubeBehaviour.FetchThreeSixtyState));
		Run("wait 1");
	}

	[Test]
	public void AnArticleOpensWithItsIconsAndItsThreeSixtyAndAThreeSixtyItemOpensItsRoom()
	{
		StartAtTheRing();
		OpenCategory("NEWS|1");
		OpenItem("ZALDEFENNews|1");
		Assert.That(ScreenLines(), Has.None.EndsWith("\"Article360Button\"").And.None.EndsWith("\"ArticleVideoButton\""));
		// Item 2 is changed and saved before it is opened, so its article sees the video address.
		ZALDEFENNews news = ZALDEFENNews.Find(2);
		news.videoURL = "clip.mp4";
		news.Save();
		Run("key Escape");
		RunUntil(() => Menu.state is CubeBehaviour.MenuState);
		OpenItem("ZALDEFENNews|2");
		Assert.That(Menu.state, Is.InstanceOf<CubeBehaviour.ArticleState>());
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"New exhibit\"").And.Some.EndsWith("\"A new exhibit has arrived.\"").And.Some.EndsWith("\"Article360Button\""));
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"ArticleVideoButton\"").And.None.EndsWith("\"ArticleAppButton\""));
		// Each open plays the Click sound, so there are at least two.
		Assert.That(Lines.Count(l => l == "audio played: Click on Sounds"), Is.GreaterThanOrEqualTo(2));

		ClickWidget("\"ArticleVideoButton\"");
		Assert.That(Lines, Has.Member("movie played: clip.mp4 (Full, AspectFit)"));
		ClickWidget("\"article\"");
		Assert.That(Lines, Has.Member("URL opened: On the ground floor"));
		ClickWidget("\"Article360Button\"");
		Run("wait 1");
		Assert.That(Object.FindObjectOfType<GyroControllerBehaviour>(), Is.Not.Null);
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"360\""));

		ClickGUI(0, 0, 77, 77);
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		OpenCategory("ROOM FEATURES|2");
		OpenItem("ZALDEFENFeature|1");
		Assert.That(Menu.state, Is.InstanceOf<CubeBehaviour.ThreeSixtyState>());
		RunUntil(() => Object.FindObjectOfType<GyroControllerBehaviour>() != null, 3);
		Assert.That(Object.FindObjectOfType<GyroControllerBehaviour>().transform.Find("360sphere").renderer.material.mainTexture.width, Is.EqualTo(8));

		ClickWidget("\"360\"");
		RunUntil(() => Menu.state is CubeBehaviour.MenuState);
		OpenItem("ZALDEFENFeature|2");
		// Feature 2 is an Article, so it shows the ARTICLE tab and no 360 tab.
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"ARTICLE\"").And.None.EndsWith("\"360\""));
	}

	[Test]
	public void ScenesAndAppsFadeAndLoadTheirSceneAndBookingsOpensItsArticle()
	{
		StartAtTheRing();
		OpenCategory("APPS|5");
		Tap(Named("ZALDEFENApp|1"));
		// The scene must be reached within 2 seconds and the load logged within 3.
		RunUntil(() => Menu.state is CubeBehaviour.SceneState, 2);
		Assert.That(Menu.state, Is.InstanceOf<CubeBehaviour.SceneState>());
		RunUntil(() => Lines.Any(l => l.StartsWith("scene") && l.EndsWith("AR_QualaRen")), 3);
		Assert.That(Lines.Last(l => l.StartsWith("scene")), Does.EndWith(": AR_QualaRen"));

		// Restarting within the same test begins again from SyncScene.
		StartAtTheRing();
		OpenCategory("BOOKINGS|9");
		OpenItem("ZALDEFENArticleRecord|987654321");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"Make a booking\"").Or.Some.EndsWith("\"BOOKINGS\""));
		Assert.That(ScreenLines(), Has.Some.Contains("please contact your eltera account executive"));
	}

	[Test]
	public void AnAppWhoseSceneTheBuildLacksIsLeftOffTheWall()
	{
		// The added app names a scene the build lacks; it is left off the wall while the shipped
		// app 1 stays.
		StartAtTheRing("--cms", StartCms(("apps", "[{\"id\": 101, \"title\": \"No Such\", \"scene_name\": \"NoSuchScene\", \"can_run_on_low_end_device\": true, \"changed_at\": \"2026-01-05T10:00:00Z\"}]")));
		OpenCategory("APPS|5");
		Assert.That(Named("ZALDEFENApp|1"), Is.Not.Null);
		Assert.That(Named("ZALDEFENApp|101"), Is.Null);
	}

	[Test]
	public void TabsGoBackTheLogoAndEscapeGoHomeAndTheVignetteShowsOnTheRing()
	{
		StartAtTheRing();
		// The vignette is shown on the ring and gone once a category is open.
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"Vignette\""));
		OpenCategory("NEWS|1");
		Run("wait 1");
		Assert.That(ScreenLines(), Has.None.EndsWith("\"Vignette\""));
		OpenItem("ZALDEFENNews|1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"ARTICLE\""));

		// The NEWS tab returns to the category and removes the ARTICLE tab; Escape then goes back
		// to the ring.
		ClickWidget("\"NEWS\"");
		RunUntil(() => Menu.state is CubeBehaviour.MenuState);
		Run("wait 1");
		Assert.That(ScreenLines(), Has.None.EndsWith("\"ARTICLE\""));

		Run("key Escape");
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		Assert.That(Menu.state, Is.InstanceOf<CubeBehaviour.IdleState>());
	}

	[Test]
	public void ATabAlreadyShownTakesItsNewTitle()
	{
		Start("Empty");
		Run("add Quitter InterfaceSceneQuitter SceneName=Games", "frames 1");
		NavigationMenuBehaviour nav = Object.FindObjectOfType<NavigationMenuBehaviour>();
		// Titles are set for tabs 3, 2 and 1 in that order. After a second all three show, and the
		// quitter's "Games" title is replaced.
		nav.SetTabTitle(3, "360");
		nav.SetTabTitle(2, "ARTICLE");
		nav.SetTabTitle(1, "NEWS");
		Run("wait 1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"NEWS\"").And.Some.EndsWith("\"ARTICLE\"").And.Some.EndsWith("\"360\""));
		Assert.That(ScreenLines(), Has.None.EndsWith("\"Games\""));
	}

	[Test]
	public void QuittersTakeAnAppSceneBackToMain()
	{
		Start("Empty");
		Run("add Quitter InterfaceSceneQuitter SceneName=Games", "wait 1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"Games\""));
		// Escape loads Main from an app scene with a scene name.
		Run("key Escape", "frames 1");
		Assert.That(Lines, Has.Member("scene loaded: Main"));

		Start("Empty");
		Run("add Quitter InterfaceSceneQuitter", "wait 1");
		// Without a scene name, the top-left 77-pixel button still returns to Main.
		ClickGUI(0, 0, 77, 77);
		Run("frames 1");
		Assert.That(Application.loadedLevelName, Is.EqualTo("Main"));

		Start("Empty");
		SceneQuitter quitter = new GameObject("Quitter").AddComponent<SceneQuitter>();
		// With RelativeRect (1,1,0.1,0.1) and pivot one, the button takes 102 by 77 pixels in the
		// bottom-right corner, where the click at 1000 20 (y up) lands.
		quitter.QuitButton.alignment = new DI_GUI.Alignment { RelativeRect = new Rect(1, 1, 0.1f, 0.1f), Pivot = Vector2.one };
		Run("frames 1", "click 1000 20", "frames 1");
		Assert.That(Application.loadedLevelName, Is.EqualTo("Main"));
	}

	DataAdapter.ConnecZALDEFENDataAdapter Adapter { get { return Object.FindObjectOfType<DataAdapter.ConnecZALDEFENDataAdapter>(); } }

	string[] Items(string cubeId)
	{
		string[] ids = null;
		// The fetch is drained synchronously, so the callback has filled ids before returning; ids
		// stays null if the callback is never called.
		System.Collections.IEnumerator fetch = Adapter.FetchItemsForCube(cubeId, items => ids = items.Select(i => i.GetItemId() + " " + i.GetItemDataType()).ToArray());
		while (fetch.MoveNext()) { }
		return ids;
	}

	[Test]
	public void AdapterHidesEmptyCubesListsItemsPerTypeAndDropsScenesTheDeviceCannotRun()
	{
		StartAtTheRing();
		Assert.That(Items("NEWS|1"), Is.EqualTo(new[] { "ZALDEFENNews|1 Article", "ZALDEFENNews|2 Article" }));
		Assert.That(Items("ROOM FEATURES|2"), Is.EqualTo(new[] { "ZALDEFENMap|1 Scene", "ZALDEFENMap|2 Scene", "ZALDEFENFeature|1 ThreeSixty", "ZALDEFENFeature|2 Article" }));
		Assert.That(Items("APPS|5"), Is.EqualTo(new[] { "ZALDEFENApp|1 Application", "ZALDEFENApp|2 Article", "ZALDEFENApp|3 Application", "ZALDEFENApp|4 Application" }));
		// Events come back as 2 before 1, not in id order.
		Assert.That(Items("EVENTS|6"), Is.EqualTo(new[] { "ZALDEFENEvent|2 Article", "ZALDEFENEvent|1 Article" }));
		Assert.That(Items("INNOVATION BAR|7").First(), Is.EqualTo("ZALDEFENMap|1 Scene"));
		Assert.That(Items("BOOKINGS|9"), Is.EqualTo(new[] { "ZALDEFENArticleRecord|987654321 Article" }));
		Assert.That(Adapter.GetCubeData("EVENTS|6").GetCubeTitle(), Is.EqualTo("EVENTS"));
		Assert.That(Adapter.GetSceneDataForItem("ZALDEFENApp|2").GetSceneName(), Is.EqualTo("AR_ElteraCSU"));
		Assert.That(Adapter.GetSceneDataForItem("ZALDEFENMap|2").GetSceneName(), Is.EqualTo("MapScene_Melbourne"));

		// With every event deleted, the EVENTS cube is dropped from the cube list while NEWS
		// stays.
		ZALDEFENEvent.DeleteAll();
		Assert.That(CubeDataRecord.FetchCubes().Select(c => c.title), Has.No.Member("EVENTS").And.Member("NEWS"));

		ZALDEFENApp csu = ZALDEFENApp.Find(2);
		csu.scene_name = "NotInTheBuild";
		csu.Save();
		// A scene name the build lacks removes App 2 from its cube.
		Assert.That(Items("APPS|5"), Has.No.Member("ZALDEFENApp|2 Article"));
	}

	[Test]
	public void PreparingDataThatHoldsItsTexturesKeepsThem()
	{
		Start("Main");
		// Textures are set directly on the data. Preparing with null callbacks must return the
		// same instances, not replacements.
		Texture2D icon = new Texture2D(2, 2), image = new Texture2D(4, 2), room = new Texture2D(8, 4);
		DataAdapter.ItemData item = new DataAdapter.ItemData("1", "Item", icon, ItemType.Article);
		DataAdapter.ThreeSixtyData threeSixty = new DataAdapter.ThreeSixtyData("1", room);
		DataAdapter.ArticleData article = new DataAdapter.ArticleData("1", "Article", image, "text");
		System.Collections.IEnumerator prepare = Adapter.PrepareItemData(new System.Collections.Generic.List<DataAdapter.iItemData> { item }, null, null);
		while (prepare.MoveNext()) { }
		prepare = Adapter.PrepareThreeSixtyData(threeSixty, null, null);
		while (prepare.MoveNext()) { }
		Assert.That(item.GetItemIconTexture(), Is.SameAs(icon));
		Assert.That(threeSixty.GetThreeSixtyImageTexture(), Is.SameAs(room));
		Assert.That(article.PrepareArticleImageTexture(Adapter.DefaultArticleIconTexture), Is.SameAs(image));
	}

	[Test]
	public void MoreCubePagesOnToTheNextItems()
	{
		StartAtTheRing();
		// Thirteen stories are saved before the category opens, so the wall has more than one page
		// and a MORE cube.
		for (int i = 0; i < 13; i++) new ZALDEFENNews { title = "Story " + i, seq = 10 + i, description = "text" }.Save();
		OpenCategory("NEWS|1");
		GameObject more = Host.Objects.First(g => g.GetComponentInChildren<UILabel>() != null && g.GetComponentInChildren<UILabel>().text == "MORE" && g.transform.parent == Menu.WallCubeContainerGameObject.transform);
		Tap(more);
		RunUntil(() => Menu.state is CubeBehaviour.MenuState && CubeBehaviour.FoldState.PageIndex == 1);
		Assert.That(CubeBehaviour.FoldState.PageIndex, Is.EqualTo(1));
		// Page 1 shows news 15, a story added above.
		Assert.That(Named("ZALDEFENNews|15").tag, Is.EqualTo("Article"));
	}

	[Test]
	public void ASingleCategoryCubeKeepsItsSize()
	{
		Start("Main");
		// Starting Main directly, without synced data, gives a single ERROR|0 cube, which stays
		// larger than unit scale.
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		Assert.That(Menu.ItemCubeList.Single().name, Is.EqualTo("ERROR|0"));
		Assert.That(Menu.ItemCubeList.Single().transform.localScale.x, Is.GreaterThan(1f));
	}
}
