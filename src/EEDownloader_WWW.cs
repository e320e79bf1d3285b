using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EEDownloader_WWW : EEDownloaderBase {

	public bool LocalFileIsSequential = false;
	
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
		WWW www = new WWW(url);
		float startTime = Time.realtimeSinceStartup;
		
		// optionally on a local file if its a sequential call, we don't need to wait for things infact, this could make it stricly linear
		bool allowedToYield = true;
		if (LocalFileIsSequential && url.Contains("file://")) {
			allowedToYield = false;
		}
		
		while(!www.isDone)
		{
			
			// just to check if downloads are going properly
			dlProgress = www.progress;
			
			float elapsedTime = Time.realtimeSinceStartup-startTime;
			if (elapsedTime >= this.downloadTimeCap)
			{
				Debug.LogWarning("EEDownloader_WWW." + this.name + ".Timeout: " + url + " Time: " + elapsedTime);
				break;
			}
			
			if (allowedToYield)
			{
				yield return false;
			}
		}
		
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			HandleDownloadFailedEvent(www.error, url);
		}
		else
		{
			HandleDownloadCompleteEvent(www, url, www.responseHeaders);
		}
		
		dlProgress = 0;
		dlSize = 0;
		yield return true;
		
	}
	
}
