/*
 * Downloads a URL as text, polling once per frame until the request finishes or downloadTimeCap
 * seconds pass, then reports the text or the failure to the base class handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EEDownloader_Text : EEDownloaderBase
{
	float dlProgress = 0;
	float dlSize = 0;
	
	public override float PollDownloadProgress()
	{
		return dlProgress;
	}
	
	public override float PollDownloadSize()
	{
		return dlSize;
	}
	
	protected override IEnumerator PerformDownload(string url)
	{
		Debug.Log("EEDownloader_Text.Attempting to download: " + url);
		
		WWW www = new WWW(url);
		float startTime = Time.realtimeSinceStartup;
		
		while(!www.isDone)
		{
			dlProgress = www.progress;
			
			float elapsedTime = Time.realtimeSinceStartup-startTime;
			// Real time is used, so the cap still counts while the game is paused.
			if (elapsedTime >= this.downloadTimeCap)
			{
				Debug.LogWarning("EEDownloader_Text." + this.name + ".Timeout: " + url + " Time: " + elapsedTime);
				break;
			}
			
			yield return false;
		}
		
		// A timed-out request counts as failed even when its error string is empty.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			HandleDownloadFailedEvent(www.error, url);
		}
		else
		{
			HandleDownloadCompleteEvent(www.text, url, www.responseHeaders);
			
		}
		
		// Reset so that polling after completion reads 0.
		dlProgress = 0;
		dlSize = 0;
		yield return true;
		
	}
}
