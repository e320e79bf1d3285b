/*
 * Reads every ZALDEFENVideo record on Awake, starts a cached .mp4 download for each in the
 * "Valmevex" category, and tracks the entries in Downloaders by record identifier. Update polls
 * them each frame. A finished entry goes to OnDownloadFinished, which routes its local path to a
 * video slot on AvatarManager or to one of four segment sequencers, and is then removed. Progress
 * is the share of requested downloads that have finished, with partial credit for pending ones.
 * Once none remain and ContentToActivateOnCompletion is assigned, that object is activated and the
 * static OnDownloadsCompleted is raised; isDone latches only when that event had a listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleSQL;
using EE.Wrapper;
using EE;

public class ValmevexARVideoDownloadManager : MonoBehaviour
{
	public GameObject ContentToActivateOnCompletion;
	public ValmevexAvatarManager AvatarManager;
	/// <summary>
	/// KickOffDownloader uses Dictionary.Add, so a second record with the same identifier throws
	/// ArgumentException; entries leave only when done or null.
	/// </summary>
	private Dictionary<string, EEDownloadCache.EECacheEntry> Downloaders = new Dictionary<string, EEDownloadCache.EECacheEntry>();
	private float currentProgress;
	/// <summary>
	/// Never decremented, so it stays the fixed denominator of the progress fraction.
	/// </summary>
	private int TotalDownloadsRequested;
	
	public ValmevexARVideoSegmentSequencer InteractiveSequencer;
	public ValmevexARVideoSegmentSequencer GlobalSequencer;
	public ValmevexARVideoSegmentSequencer ElteraSequencer;
	public ValmevexARVideoSegmentSequencer ContactSequencer;
	
	public float CurrentDownloadProgress
	{
		get
		{
			return currentProgress;
		}
	}

    public List<string> VideoURLToDownload;

	public static Action OnDownloadsCompleted;

    void Update()
    {
        if (Downloaders.Count > 0)
        {
            // Rebuilt from zero every frame. Example: 4 requested, one removed in an earlier
            // frame, one done now, and two pending with GetPercentage at 0.5 each. The loop gives
            // 1 + 0.5 + 0.5 = 2, the removed-entry step adds 4 - 3 = 1, and 3 / 4 = 0.75.
            currentProgress = 0;
            // Calculate the current progress
            List<string> downloadersToRemove = new List<string>();
            foreach (KeyValuePair<string, EEDownloadCache.EECacheEntry> kvp in Downloaders)
            {
                EEDownloadCache.EECacheEntry downloader = kvp.Value;
                
                // Adds nothing this frame, but from the next frame on it counts as finished
                // through the removed-entry step.
                if (downloader == null)
                {
                    downloadersToRemove.Add(kvp.Key);
                    continue;
                }
                
                if (downloader.done)
                {
                    OnDownloadFinished(kvp.Key, downloader.filepath);
                    currentProgress = currentProgress + 1;
                    downloadersToRemove.Add(kvp.Key);
                }
                else
                {
                    // While an entry is pending, the same URL is requested from the cache again
                    // every frame with an empty extension; the returned entry is discarded and
                    // progress still reads the tracked one.
                    EEDownloadCache.DownloadUrl(downloader.url, string.Empty);
                    currentProgress = currentProgress + (downloader.GetPercentage());
                }
            }
            // Entries finished this frame are still in Downloaders here and already added 1 above,
            // so only earlier removals are counted by this step.
            currentProgress = currentProgress + (TotalDownloadsRequested - Downloaders.Count);
            // This branch runs only when Downloaders is non-empty, which implies at least one
            // counted request, so the divisor is never zero.
            currentProgress = currentProgress / TotalDownloadsRequested;
            Debug.Log("currentProgress: " + currentProgress + ". TotalDownloadsRequested: " + TotalDownloadsRequested + ". Downloaders.Count: " + Downloaders.Count + " currentProgressCompleted: " + currentProgressComplete + "%");
            // Removal waits until after the loop because changing a Dictionary while enumerating
            // it throws InvalidOperationException.
            for (int i = 0; i < downloadersToRemove.Count; ++i)
            {
                Downloaders.Remove(downloadersToRemove[i]);
            }
        }
        else
        {
            // Also covers the case where no record matched, so progress reads 1 even though
            // nothing was downloaded.
            currentProgress = 1;
        }

        if (!isDone)
        {
            Debug.Log("!isDone: " + Downloaders.Count);


            // If ContentToActivateOnCompletion is not assigned, completion is never signalled and
            // OnDownloadsCompleted never fires.
            if (Downloaders.Count <= 0 && ContentToActivateOnCompletion != null)
            {
                ContentToActivateOnCompletion.SetActive(true);
                Debug.LogError("DOWNLOAD IS NOW COMPLETE, STANDBY");
                if (OnDownloadsCompleted != null)
                {
                    OnDownloadsCompleted();
                    isDone = true;
                }
            }
        }

    }
	
	// Use this for initialization
	void Awake()
	{
		init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	void OnDisable()
	{
		unregisterListeners();
	}
	
	void init()
	{
        var videos = EEDBRecord<ZALDEFENVideo>.All();

        Debug.LogError("YO: " + videos.Count);

        foreach (var video in videos)
        {
            if (video.category == "Valmevex")
            {
                Debug.LogError("Downloading: " + video.video_url);
                KickOffDownloader(video.identifier, video.video_url);
            }
        }
    }

	void registerListeners()
	{
		
	}
	
	void unregisterListeners()
	{
		
	}
	
	private void KickOffDownloader(string key, string urlToUse)
	{
        // Clears any stored PlayerPrefs value under the cache's key for this URL before asking the
        // cache for it; a null entry is neither tracked nor counted.
        PlayerPrefs.DeleteKey("EEDCACHE_" + urlToUse);
		EEDownloadCache.EECacheEntry dl = EEDownloadCache.DownloadUrl(urlToUse, ".mp4");
		if(dl != null)
		{
			Downloaders.Add(key, dl);
            TotalDownloadsRequested++;
		}
	}
	
	private void OnDownloadFinished(string key, string newVideoPath)
	{
		Debug.LogWarning("OnDownloadFinished: " + key + " | " + newVideoPath);
		
		if(string.IsNullOrEmpty(key))
		{
			return;
		}
		
		// Removes the prefix wherever it occurs, so "com.eltera.valmevex.woman_intro" becomes
		// "woman_intro"; keys matching no case below are ignored.
		key = key.Replace("com.eltera.valmevex.", string.Empty);

		// The sequencer switch below runs even without AvatarManager. The four idleList keys all
		// append, so the idle list follows the order in which downloads are seen finishing, not
		// key order.
		if(AvatarManager != null)
		{
			switch(key)
			{
				case "woman_intro":
				{
					AvatarManager.VideoName_Intro = newVideoPath;
					break;
				}
				case "woman_idle":
				{
					AvatarManager.VideoName_Idle = newVideoPath;
					break;
				}
				case "woman_interactiveexperience":
				{
					AvatarManager.VideoName_InteractiveExperience = newVideoPath;
					break;
				}
				case "woman_globalinnovation":
				{
					AvatarManager.VideoName_GlobalInnovation = newVideoPath;
					break;
				}
				case "woman_elteravalmevexalliance":
				{
					AvatarManager.VideoName_ElteraValmevexAlliance = newVideoPath;
					break;
				}
				case "woman_contact":
				{
					AvatarManager.VideoName_Contact = newVideoPath;
					break;
				}
				case "woman_idleList1":
				{
					AvatarManager.AddVideoToIdleList(newVideoPath);
					break;
				}
                case "woman_idleList2":
                {
                    AvatarManager.AddVideoToIdleList(newVideoPath);
                    break;
                }
                case "woman_idleList3":
                {
                    AvatarManager.AddVideoToIdleList(newVideoPath);
                    break;
                }
                case "woman_idleList4":
                {
                    AvatarManager.AddVideoToIdleList(newVideoPath);
                    break;
                }
			}
		}
		
		
		switch(key)
		{
			case "ar_interactive":
			{
				InitialiseSequencer(InteractiveSequencer, newVideoPath);
				break;
			}
			case "ar_globalinnovation":
			{
				InitialiseSequencer(GlobalSequencer, newVideoPath);
				break;
			}
			case "ar_elteravalmevexalliance":
			{
				InitialiseSequencer(ElteraSequencer, newVideoPath);
				break;
			}
			case "ar_contact":
			{
				InitialiseSequencer(ContactSequencer, newVideoPath);
				break;
			}
		}
	}

	private void InitialiseSequencer(ValmevexARVideoSegmentSequencer sequencerToAffect, string newVideoPath)
	{
		if(sequencerToAffect != null)
		{
			sequencerToAffect.VideoName = newVideoPath;
		}
	}

    public bool isDone;

    public float currentProgressComplete;
    public float amountDownloaded;
    public int testDownloadersCount;
}
