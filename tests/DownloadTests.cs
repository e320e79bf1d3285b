/*
 * Checks the downloader components and EEDownloadCache against a local CMS server whose requests
 * appear in CmsLog. Downloader adds a component to a new object, subscribes to its complete and
 * failed events so that each outcome adds one line to results, and starts the download. Tests then
 * wait for the expected number of lines. The cache tests cover a single download and its reuse,
 * retries, cancelling, and preloaded entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 7 and 8: the URL downloaders, the download cache and URL textures.</summary>
public class DownloadTests : PlayerTest
{
	/// <summary>
	/// Renewed before every test by NoResults, so it holds only that test's outcomes.
	/// </summary>
	List<string> results;

	[SetUp]
	public void NoResults() { results = new List<string>(); }

	T Downloader<T>(string url, float timeCap = 10) where T : EEDownloaderBase
	{
		T d = new GameObject(typeof(T).Name).AddComponent<T>();
		// The cap is set before Download is called, so it applies to this download.
		d.downloadTimeCap = timeCap;
		// A WWW result is reduced to its byte count; any other object, such as text or a saved
		// path, is written as it is.
		d.OnDownloadCompleteEvent += (o, u, headers) => results.Add(typeof(T).Name + " done " + (o is WWW w ? "WWW " + w.bytes.Length : o));
		d.OnDownloadFailedEvent += (msg, u) => results.Add(typeof(T).Name + " failed");
		d.Download(url);
		return d;
	}

	[Test]
	public void EachDownloaderHandsOnTheBodyObjectOrSavedPath()
	{
		string cms = StartCms();
		Start("Empty");
		Downloader<EEDownloader_Text>(cms + "urls/sync.json");
		Downloader<EEDownloader_WWW>(cms + "blank.png");
		Downloader<EEDownloader_FileSaver>(cms + "blank.png").SavePath = "saved/blank.png";
		Downloader<EEDownloader_UniWeb>(cms + "urls/sync.json");
		Downloader<EEDownloader_ZALDEFEN>(cms + "urls/sync.json");
		// Waits until each of the five downloaders has reported once.
		RunUntil(() => results.Count == 5);

		string saved = Application.temporaryCachePath + "/saved/blank.png";
		Assert.That(results.Count(r => r.StartsWith("EEDownloader_Text done {\"urls\":[{\"id\":101,")), Is.EqualTo(1));
		Assert.That(results, Has.Member("EEDownloader_WWW done WWW 72"));
		Assert.That(results, Has.Member("EEDownloader_FileSaver done " + saved));
		Assert.That(File.ReadAllBytes(saved).Length, Is.EqualTo(72));
		Assert.That(results.Count(r => r.StartsWith("EEDownloader_UniWeb done {\"urls\":[")), Is.EqualTo(1));
		Assert.That(CmsLog, Has.Member("cms GET /urls/sync.json X-NoEmbed=1 -> 200"));
	}

	[Test]
	public void DownloadersFailOnAnHttpErrorOrAfterTheirTimeCap()
	{
		string cms = StartCms();
		Start("Empty");
		Downloader<EEDownloader_Text>(cms + "missing.png");
		// A time cap of 0 makes an otherwise good download fail.
		Downloader<EEDownloader_WWW>(cms + "blank.png", timeCap: 0);
		Downloader<EEDownloader_UniWeb>(cms + "missing.png");
		Downloader<EEDownloader_ZALDEFEN>(cms + "missing.png");
		RunUntil(() => results.Count == 4);
		Assert.That(results, Is.EquivalentTo(new[] { "EEDownloader_Text failed", "EEDownloader_WWW failed", "EEDownloader_UniWeb failed", "EEDownloader_ZALDEFEN failed" }));
	}

	[Test]
	public void FileSaverReportsOneFailureWhenTheFileCannotBeWritten()
	{
		string cms = StartCms();
		Start("Empty");
		// A file in the place of the needed folder makes the save fail. The extra second checks
		// that no second report follows.
		File.WriteAllText(Application.temporaryCachePath + "/taken", "a file where a folder is needed");
		Downloader<EEDownloader_FileSaver>(cms + "blank.png").SavePath = "taken/blank.png";
		RunUntil(() => results.Count > 0);
		Run("wait 1");
		Assert.That(results, Is.EqualTo(new[] { "EEDownloader_FileSaver failed" }));
	}

	[Test]
	public void CacheDownloadsOnceKeepsTheEntryAndFillsTexturesWhenDone()
	{
		string url = StartCms() + "blank.png";
		Start("Empty");
		// TextureFromURL returns a texture at once. Progress is 0 until the cache entry is done,
		// then 1, and by then the texture has the downloaded width of 4.
		Texture2D texture = EEDBRecord<ZALDEFENNews>.TextureFromURL(url);
		Assert.That(EEDBRecord<ZALDEFENNews>.TextureProgress(url), Is.EqualTo(0f));
		RunUntil(() => EEDownloadCache.LookupUrl(url).done);

		EEDownloadCache.EECacheEntry entry = EEDownloadCache.LookupUrl(url);
		Assert.That(entry.done, Is.True);
		Assert.That(entry.filepath, Does.StartWith(DORTANEX.Helper.FilePathHelper.TempCachePath + "EECache/"));
		Assert.That(File.Exists(entry.filepath));
		Assert.That(PlayerPrefs.HasKey("EEDCACHE_" + url));
		Assert.That(texture.width, Is.EqualTo(4));
		Assert.That(EEDBRecord<ZALDEFENNews>.TextureProgress(url), Is.EqualTo(1f));

		// With the in-memory list cleared, DownloadUrl still returns the same path, and the server
		// sees only one GET.
		EEDownloadCache.downloadList.Clear();
		Assert.That(EEDownloadCache.DownloadUrl(url).filepath, Is.EqualTo(entry.filepath));
		Run("wait 1");
		Assert.That(CmsLog.Count(l => l.StartsWith("cms GET /blank.png")), Is.EqualTo(1));
	}

	[Test]
	public void CacheRetriesAFailedDownloadThreeTimesThenDropsIt()
	{
		string url = StartCms() + "missing.png";
		Start("Empty");
		EEDownloadCache.DownloadUrl(url);
		RunUntil(() => EEDownloadCache.downloadList.Count == 0);
		// Four GETs: the first attempt and three retries, after which the entry is gone.
		Assert.That(CmsLog.Count(l => l.StartsWith("cms GET /missing.png")), Is.EqualTo(4));
		Assert.That(EEDownloadCache.downloadList, Is.Empty);
	}

	[Test]
	public void CancellingAllDownloadsStopsTheRunningOnes()
	{
		// takes the connection and never answers, so the download stays in flight
		var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			Start("Empty");
			// Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
			// While the request hangs, a downloader object exists; one frame after
			// CancelAllDownloads it is gone and the list is empty.
			EEDownloadCache.DownloadUrl("http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/video.mp4", "mp4");
			Run("frames 1");
			Assert.That(Named("EEDownloadCacheDownloader"), Is.Not.Null);
			EEDownloadCache.CancelAllDownloads();
			Run("frames 1");
			Assert.That(Named("EEDownloadCacheDownloader"), Is.Null);
			Assert.That(EEDownloadCache.downloadList, Is.Empty);
		}
		finally
		{
			// Stopped in finally so that the listening socket is released even when an assertion
			// fails.
			silent.Stop();
		}
	}

	[Test]
	public void PreloadedCacheFilesCountAsFullyDownloaded()
	{
		string cms = StartCms();
		Start("Empty");
		// The list gives a URL line followed by a file name line, and the base address has its
		// trailing slash trimmed. The entry reports full progress at once, without any download.
		EEDownloadCache.PreloadCacheFiles("http://images.example/blank.png\nblank.png\n", cms.TrimEnd('/'));
		Assert.That(EEDownloadCache.LookupUrl("http://images.example/blank.png").GetPercentage(), Is.EqualTo(1f));
	}
}
