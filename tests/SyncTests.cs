/*
 * Starts SyncScene against either an unreachable CMS or a local one from StartCms. It checks the
 * database version reset, the bundled snapshot, incremental per-model sync, retries on failure,
 * and the splash and overlay screens. Each model's last sync time is kept in PlayerPrefs under
 * sync.<model>.lastsync and sent as the after parameter of the next request, so a later sync takes
 * only newer rows. CmsLog holds the requests the local CMS served, and the tests count them: one
 * full pass is fourteen sync.json requests.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 3 to 6: DB init and version reset, CMS sync, the sync splash scene and the sync overlay.</summary>
public class SyncTests : PlayerTest
{
	[Test]
	public void FirstStartMakesTheTablesAndLoadsTheSnapshotASecondStartOnlyMigrates()
	{
		// With the CMS unreachable, the first start still stores the database version and loads
		// the bundled rows: 9 cube records and 2 map buttons.
		Start("SyncScene", "--cms", Unreachable);
		Assert.That(PlayerPrefs.GetInt("dbversion"), Is.EqualTo(EEVersion.VersionDatabaseNumber));
		Assert.That(CubeDataRecord.Count(), Is.EqualTo(9));
		Assert.That(ZALDEFENMap_Button.Count(), Is.EqualTo(2));
		Assert.That(PlayerPrefs.GetString("sync.news.lastsync"), Is.EqualTo("2026-01-01T00:00:00Z"));

		// Row 1 is deleted between starts. The second start must not reset the database, so the
		// row is not reloaded.
		ZALDEFENNews.Delete(1);
		Lines.Clear();
		Start("SyncScene", "--cms", Unreachable);
		Assert.That(Lines, Has.No.Member("ResetDBLogic"));
		Assert.That(ZALDEFENNews.IDList(), Is.EqualTo(new[] { 2 }));
	}

	[Test]
	public void SyncFetchesEachModelAfterItsLastSyncTimeAndKeepsTheNewTime()
	{
		Start("SyncScene", "--cms", StartCms());
		RunUntil(() => Lines.Contains("SyncSceneManager.OnSyncComplete: "));

		Assert.That(ZALDEFENNews.IDList("id"), Is.EqualTo(new[] { 1, 2, 101, 102 }));
		Assert.That(PlayerPrefs.GetString("sync.news.lastsync"), Is.EqualTo("2026-01-10T12:30:00Z"));
		// Each model is requested with X-NoEmbed=1 and answered with 200. The news request carries
		// the stored time as its after parameter.
		Assert.That(CmsLog.Count(l => l.StartsWith("cms GET /") && l.Contains("/sync.json X-NoEmbed=1 -> 200")), Is.EqualTo(14));
		Assert.That(Lines.Any(l => l.StartsWith("HTTP GET " + Cms.BaseUrl + "news/sync.json?after=2026-01-01T00:00:00Z&di=")));
		Assert.That(EEDBSync.SyncProgress, Is.EqualTo(1f));
	}

	[Test]
	public void ASecondSyncTakesOnlyRowsChangedSinceAndRemovesDeletedRows()
	{
		string url = StartCms(("news", "[{\"id\":1,\"title\":\"Opening\",\"changed_at\":\"2026-01-05T00:00:00Z\"}]"));
		Start("SyncScene", "--cms", url);
		RunUntil(() => Lines.Contains("SyncSceneManager.OnSyncComplete: "));
		// The CMS begins with a single news row. After the first sync, that row is edited locally.
		ZALDEFENNews local = ZALDEFENNews.Find(1);
		local.title = "changed here";
		local.Save();

		// Row 1 keeps its old change time, so the second sync leaves it alone and the local edit
		// survives. Row 2 is marked deleted and is removed. Row 3 is new.
		System.IO.File.WriteAllText(System.IO.Path.Combine(DataFolder, "cms", "news.json"),
			"[{\"id\":1,\"title\":\"Opening\",\"changed_at\":\"2026-01-05T00:00:00Z\"},{\"id\":2,\"deleted\":1,\"changed_at\":\"2026-01-06T00:00:00Z\"},{\"id\":3,\"title\":\"New\",\"changed_at\":\"2026-01-06T00:00:00Z\"}]");
		EEDBSync.SyncRequest();
		RunUntil(() => !EEDBSync.Syncing);

		Assert.That(ZALDEFENNews.All("id").Select(n => n.id + ":" + n.title), Is.EqualTo(new[] { "1:changed here", "3:New" }));
	}

	[Test]
	public void AModelTheCmsLacksIsRetriedThenTheSyncAborts()
	{
		Start("SyncScene", "--cms", StartCms());
		EEDBSync sync = Object.FindObjectOfType<EEDBSync>();
		// News is paired with a model the CMS answers with 404. That model is tried
		// failRetryAttempts times, each reported, before the sync aborts.
		sync.map = new[] { new EEDBSync.ModelToClassMapping("news", "ZALDEFENNews"), new EEDBSync.ModelToClassMapping("nosuch", "ZALDEFENNews") };
		RunUntil(() => Lines.Contains("SyncSceneManager.OnEEDBSyncAborted: "));

		Assert.That(CmsLog.Count(l => l.StartsWith("cms GET /nosuch/sync.json") && l.EndsWith("-> 404")), Is.EqualTo(sync.failRetryAttempts));
		Assert.That(Lines.Count(l => l == "SyncSceneManager.OnIndividualEEDBSyncFailed: nosuch"), Is.EqualTo(sync.failRetryAttempts));
		Assert.That(Lines, Has.Member("SyncSceneManager.OnEEDBSyncAborted: "));
		// News keeps its new time, the failing model gets none, and overall progress falls back to
		// 0.
		Assert.That(PlayerPrefs.GetString("sync.news.lastsync"), Is.EqualTo("2026-01-10T12:30:00Z"));
		Assert.That(PlayerPrefs.GetString("sync.nosuch.lastsync"), Is.Empty);
		Assert.That(EEDBSync.SyncProgress, Is.EqualTo(0f));
	}

	[Test]
	public void ATableThatCannotBeReadCountsOneFailurePerAttempt()
	{
		Start("Tests");
		EEDBSync sync = Object.FindObjectOfType<EEDBSync>();
		// A mock downloader serves a body the table cannot read.
		SyncTestMockDownloader mock = new GameObject("Mock").AddComponent<SyncTestMockDownloader>();
		mock.SetTestData(new System.Collections.Generic.Dictionary<string, string> { { "boring", "{\"boring\":5}" } }, "http://DummyURL.com/");
		sync.SwitchDownloader(mock);
		sync.syncURL = "http://DummyURL.com/";
		sync.map = new[] { new EEDBSync.ModelToClassMapping("boring", "EETestRecordBoring") };
		sync.failRetryAttempts = 2;
		int failed = 0;
		EEDBSync.IndividualSyncProgress count = table => failed++;
		// The event is static, so the handler is removed in finally to stop it reaching later
		// tests.
		EEDBSync.IndividualSyncFailedEvent += count;
		try
		{
			EEDBSync.SyncRequest();
			// The count is checked right after SyncRequest with no frames run. Both attempts must
			// therefore happen within that call.
			Assert.That(failed, Is.EqualTo(2));
		}
		finally { EEDBSync.IndividualSyncFailedEvent -= count; }
	}

	[Test]
	public void SplashShowsTheProgressThenLoadsMain()
	{
		Start("SyncScene", "--cms", StartCms());
		Run("frames 2");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"SYNCING\""));
		Assert.That(ScreenLines(), Has.Some.Contains("\"0%\""));
		// 100% must appear while Main is still not loaded. Main loads only after a further wait.
		RunUntil(() => ScreenLines().Any(l => l.Contains("\"100%\"")), 5);
		Assert.That(ScreenLines(), Has.Some.Contains("\"100%\""));
		Assert.That(Lines, Has.No.Member("scene loaded: Main"));
		Run("wait 4");
		Assert.That(Lines.Last(l => l.StartsWith("scene loaded")), Is.EqualTo("scene loaded: Main"));
	}

	[Test]
	public void SplashShowsSyncFailedAndHoldsTheTextUntilItsFadeDelay()
	{
		Start("SyncScene", "--cms", Unreachable);
		RunUntil(() => Lines.Contains("SyncSceneManager.OnEEDBSyncAborted: "));
		Run("frames 3");
		// After the abort the red SYNC FAILED text is shown. The please-wait text has no alpha
		// until a second later, when its fade has begun.
		Assert.That(ScreenLines(), Has.Some.Contains("\"<color=red>SYNC FAILED</color>\""));
		Assert.That(ScreenLines().Where(l => l.Contains("Please wait")), Has.None.Contains("alpha"));
		Run("wait 1");
		Assert.That(ScreenLines().Where(l => l.Contains("Please wait")), Has.All.Contains("alpha"));
		Run("wait 4");
		Assert.That(Lines, Has.Member("scene loaded: Main"));
	}

	[Test]
	public void OnAnIPhoneTheIntroVideoGivesWayToMainWhenTheAppComesBackFromTheBackground()
	{
		Start("SyncScene", "--cms", Unreachable, "--platform", "IPhonePlayer");
		// On the iPhone platform the scene waits in FinishLogic. A pause followed by a resume
		// makes it load Main.
		RunUntil(() => Lines.Contains("SyncSceneManager.FinishLogic: False False"));
		Run("pause on", "pause off", "frames 2");
		Assert.That(Lines, Has.Member("scene loaded: Main"));
	}

	[Test]
	public void OverlayShowsTheLastStatusAndItsButtonStartsASync()
	{
		Start("SyncScene", "--cms", StartCms());
		RunUntil(() => Lines.Contains("SyncSceneManager.OnSyncComplete: "));
		Run("frames 1");
		Assert.That(ScreenLines(), Has.Member("label (0, 0, 1024, 20) \"LastStatus: Overall Sync Completed\""));
		Assert.That(ScreenLines(), Has.Member("label (0, 20, 1024, 20) \"Progress: 1\""));

		int syncs = CmsLog.Count;
		// The click lands on the overlay's sync button. One more full pass adds fourteen served
		// requests.
		Run("click 990 30");
		RunUntil(() => !EEDBSync.Syncing);
		Assert.That(CmsLog.Count, Is.EqualTo(syncs + 14));
	}
}
