/*
 * Caches downloaded files on disk and records them in PlayerPrefs, keyed by URL. DownloadUrl first
 * checks the static downloadList of active entries, then PlayerPrefs, and starts a download only
 * if no finished entry exists. Each EECacheEntry spawns its own downloader GameObject of
 * MasterDownloader's type and retries on failure. On success it writes the bytes to its file,
 * marks itself done and saves. PreloadCacheFiles seeds the cache with finished entries from a list
 * file. Entries leave downloadList on success, final failure or cancellation; their PlayerPrefs
 * record stays until Delete is called.
 */
using UnityEngine;
using System.Collections.Generic;


public class EEDownloadCache : MonoBehaviour {
	
	/// <summary>
	/// Only its type is used: each entry's Download creates a fresh GameObject with a component of
	/// this type, so changing it switches the downloader class for all later entries.
	/// </summary>
	public static EEDownloaderBase MasterDownloader = new EEDownloader_WWW();
	
	public class EECacheEntry
	{
		public string url;
		 
		private string tempfilepath;
		private float percentage;
		public bool done;
		public bool downloading = false;
		public int downloadingAttemptsRemaining;
		public EEDownloaderBase downloader = null;
		
		public EECacheEntry(string url, string tempfilepath, float percentage, bool done)
		{
			this.url = url;
			this.tempfilepath = tempfilepath;
			this.percentage = percentage;
			this.done = done;
			this.downloading = false;
			this.ResetDownloadingAttemptsRemaining();
			this.downloader = null;
		}
		
		public string filepath
		{
			get{
				return DORTANEX.Helper.FilePathHelper.TempCachePath + tempfilepath;
			}
		}
		
		/// <summary>
		/// While a download runs, the live value comes from the downloader; otherwise it is the
		/// stored percentage, which only a successful download sets to 1.
		/// </summary>
		public float GetPercentage()
		{
			if (!done && downloading && downloader != null)
			{
				return downloader.PollDownloadProgress();
			}
			return this.percentage;
		}
		
				 static string MakeStringKeyForUrl(string url)
				{
					string prefix = "EEDCACHE_";
					return prefix+url;
				}
		
		public void ResetDownloadingAttemptsRemaining()
		{
			this.downloadingAttemptsRemaining = DefaultAttempts;
		}
		
		/// <summary>
		/// Rebuilds an entry from the record written by Save, "url|tempfilepath|percentage|done"
		/// with done as 1 or 0; the result is a new object, not the instance held in downloadList.
		/// </summary>
		public static EECacheEntry FindCacheEntry(string url)
		{
			string key = MakeStringKeyForUrl(url);
			if (PlayerPrefs.HasKey(key))
			{
				string val = PlayerPrefs.GetString(key);
				string[] vals = val.Split ('|');
				if (vals.Length >= 4)
				{
					return new EECacheEntry(vals[0],vals[1],System.Single.Parse(vals[2]), int.Parse(vals[3])==1);
				}
			}
			return null;
			
		}
		
		public void Save()
		{
			string key = MakeStringKeyForUrl(this.url);
			string value = string.Format("{0}|{1}|{2}|{3}",url, tempfilepath, percentage, done?1:0);
			PlayerPrefs.SetString(key,value);
			PlayerPrefs.Save();
		}
		
		public void Delete()
		{
			string key  = MakeStringKeyForUrl(this.url);
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.Save();
		} 
		public void Download()
		{
			if (downloader == null)
			{
				GameObject downloaderObject = new GameObject("EEDownloadCacheDownloader", new System.Type[]{MasterDownloader.GetType()});
				this.downloader = downloaderObject.GetComponent<EEDownloaderBase>();
				// 1800 seconds, overriding the base default of 10; the downloader is reused for
				// retries, so the handlers below are attached only once.
				this.downloader.downloadTimeCap = 1800;
				this.downloader.OnDownloadCompleteEvent += HandleDownloaderOnDownloadCompleteEvent;
				this.downloader.OnDownloadFailedEvent += HandleDownloaderOnDownloadFailedEvent;
			}
			this.downloading = true;
			
			this.downloader.Download(this.url);
		}
		
		void HandleDownloaderOnDownloadFailedEvent( string msg, string Url)
		{
			this.downloading = false;
			// With DefaultAttempts of 3, a download is tried up to four times. Failures with 3, 2
			// and 1 remaining each retry on the same downloader. The failure at 0 destroys the
			// downloader and drops the entry from downloadList, leaving its PlayerPrefs record not
			// done.
			if (this.downloadingAttemptsRemaining > 0)
			{
				this.downloadingAttemptsRemaining -= 1;
				if (this.downloader != null)
				{
					this.downloading = true;
					this.downloader.Download(this.url);
				}
				
			}
			else
			{
				this.downloading = false;
				Destroy (this.downloader.gameObject);
				this.downloader = null;
				EEDownloadCache.downloadList.Remove(this);
			}
			
		}
		
		void HandleDownloaderOnDownloadCompleteEvent( object downloadedObject, string url, Dictionary<string, string> responseHeaders)
		{
			WWW wwwObject = (WWW)downloadedObject;
			// only works if we're using a WWW downloader
			if (wwwObject != null)
			{
				try
				{
					// The file is written before done is set and saved, so a write failure jumps
					// to the catch and counts as a failed attempt rather than leaving a done
					// record with no file.
					System.IO.File.WriteAllBytes(this.filepath, wwwObject.bytes );
					this.percentage = 1;
					this.done = true;
					this.downloading = false;
					this.Save();
					string debugFilePath = this.filepath+".dbg";
					string fileContents = string.Format("EntryURL={0}\rEventUrl={1}\rStreamSize={2}\r",this.url,url, wwwObject.bytes.Length );
					System.IO.File.WriteAllText(debugFilePath, fileContents);
					Destroy(this.downloader.gameObject);
					this.downloader = null;
					EEDownloadCache.downloadList.Remove(this);
				}
				catch(System.Exception e)
				{
					Debug.Log("EEDownloadCache. Failed To Save File: "+e.ToString ());
					HandleDownloaderOnDownloadFailedEvent(e.Message, url);
				}
			}
		}
		
	}
	
	
	
	
	public static List<EECacheEntry> downloadList = new List<EECacheEntry>();
	
	// INTENTION: IF IT MIGHT BE NEW, CALL DOWNLOAD, IT MIGHT OR MIGHT NOT DOWNLOAD (MOST LIKELY NOT)	
	public static EECacheEntry LookupUrl(string url)  {
		// check the active list
		EECacheEntry cacheAttempt = downloadList.Find(delegate(EECacheEntry u) { return u.url == url; } );
		
		// check defunct entries
		if (cacheAttempt == null)
		{
			cacheAttempt = EECacheEntry.FindCacheEntry(url);
		}
		return cacheAttempt;
	}
	
	/// <summary>
	/// Returns true only if the entry was in downloadList; its PlayerPrefs record remains, so a
	/// later DownloadUrl reloads it without a downloader and starts again.
	/// </summary>
	public static bool CancelUrl(string url)  {
		EECacheEntry cacheAttempt = downloadList.Find(delegate(EECacheEntry u) { return u.url == url; } );
		if (cacheAttempt != null)
		{
			if (cacheAttempt.downloader != null)
			{
				Destroy(cacheAttempt.downloader.gameObject);
			}
			return downloadList.Remove(cacheAttempt);
		}
		return false;
	}
	
	/// <summary>
	/// Removes only the PlayerPrefs record, and only when the URL is not in downloadList; the
	/// cached file on disk is left in place.
	/// </summary>
	public static void DeleteUrl(string url)  {
		EECacheEntry cacheAttempt = downloadList.Find(delegate(EECacheEntry u) { return u.url == url; } );
		// delete defunct entries
		if (cacheAttempt == null)
		{
			cacheAttempt = EECacheEntry.FindCacheEntry(url);
			if (cacheAttempt != null)
			{
				cacheAttempt.Delete();
			}
		}

	}

	public static void CancelAllDownloads()
	{
		foreach (EECacheEntry cacheAttempt in downloadList)
		{
			if (cacheAttempt.downloader != null)
			{
				Destroy(cacheAttempt.downloader.gameObject);
			}
		}
		downloadList.Clear ();
	}
	
	private const int DefaultAttempts = 3;
	public static EECacheEntry DownloadUrl(string url, string extension = "") {
		EECacheEntry cacheAttempt = LookupUrl(url);
		if (cacheAttempt != null && cacheAttempt.done)
		{
			// already done, stop here
			return cacheAttempt;
		}
		if (cacheAttempt == null)
		{
			string localCacheSubdir = "EECache";
			System.IO.Directory.CreateDirectory(DORTANEX.Helper.FilePathHelper.TempCachePath + localCacheSubdir);
			// Builds a relative name from the time and a random value; for example, Time.time
			// 12.5, Random.value 0.3 and extension "png" give "EECache/12.50.3.png".
			string datapath =  localCacheSubdir + "/"+Time.time.ToString() + Random.value.ToString() + (extension != null && extension.Length > 0?"."+extension:string.Empty);
			
			cacheAttempt = new EECacheEntry(url,datapath,0,false);
			cacheAttempt.Save ();
		}
		// we know at this point that cache attempt was either downloaded, not downloaded,
		// stored in PlayerPrefs and not attempted at all, downloading, or something else wacky
		
		// didn't have the file in playerprefs, OR we were told to not cache the file.
		if (!cacheAttempt.downloading || cacheAttempt.downloader == null)
		{
			if (downloadList.Find(delegate(EECacheEntry u) { return u.url == url; } ) == null)
			{
				downloadList.Add(cacheAttempt);
			}
			// Reached for new entries, entries reloaded from PlayerPrefs (no downloader) and idle
			// listed ones; an entry already downloading is returned unchanged, so repeated calls
			// start no second request.
			cacheAttempt.ResetDownloadingAttemptsRemaining();
			cacheAttempt.Download();
			
		}
		return cacheAttempt;
	}
	
	/// <summary>
	/// Preloaded cache files expects a download list file split by \r or \n where odd include the url and even include the files
	/// </summary>
	public static void PreloadCacheFiles(string fileList, string baseurl)
	{
		string [] split = fileList.Split (new string[]{"\r\n","\n"}, System.StringSplitOptions.None);
		
		for (int i = 0; i < split.Length-1; i+=2)
		{
			string downloadURL = split[i];
			string localFileName = split[i+1];
			string localCacheSubdir = "preload";
			string preloadFolder = DORTANEX.Helper.FilePathHelper.TempCachePath+localCacheSubdir;
			System.IO.Directory.CreateDirectory(preloadFolder);
			Debug.Log("about to write bytes to: " + preloadFolder +"/" + localFileName);
			// Rejects names that resolve outside the preload folder, such as "../x", before
			// anything is downloaded or written.
			if (!IsInsideFolder(preloadFolder, preloadFolder + "/" + localFileName))
			{
				Debug.Log ("Skipping preload entry outside of preload folder: " + localFileName);
				continue;
			}
			// The file is fetched from baseurl plus the local name, while the cache record below
			// is keyed by the listed download URL.
			UnityEngine.WWW download = new UnityEngine.WWW (baseurl + "/" + localFileName);
			// Spins without yielding, so the caller is blocked until each preload file finishes.
			while (!download.isDone)
			{
				// nothing
			}
			if (string.IsNullOrEmpty (download.error))
			{
				string filepath = preloadFolder + "/" + localFileName;
				System.IO.File.WriteAllBytes (filepath,download.bytes);
				// Stored as already done with percentage 1, so DownloadUrl for this URL returns at
				// once without downloading.
				EECacheEntry entry = new EECacheEntry (downloadURL,localCacheSubdir + "/" + localFileName,1, true);
				entry.Save ();
			}
			else
			{
				Debug.Log ("Failed to load: " + download.url + ".\n" + download.error);
			}
			
			// clear download and memory for good measure
			Resources.UnloadUnusedAssets ();
			System.GC.Collect ();
		}
	}
	
	private static bool IsInsideFolder(string folder, string path)
	{
		// The appended separator keeps sibling folders out: with root "/c/preload/", the path
		// "/c/preload2/a" does not match. The ordinal comparison is case-sensitive.
		string root = System.IO.Path.GetFullPath(folder).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
		string full = System.IO.Path.GetFullPath(path);
		return full.StartsWith(root, System.StringComparison.Ordinal);
	}
}
