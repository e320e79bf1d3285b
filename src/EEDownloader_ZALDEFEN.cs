/*
 * Downloads a URL with HTTP.Request, adding request headers first: X-Ent when
 * AppSettings.IsEnterprise is true, X-Pre when preview is also enabled, and X-NoEmbed always.
 * Results are reported as in the other HTTP.Request downloader: response text and headers on
 * success, the exception message or status code on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EEDownloader_ZALDEFEN : EEDownloaderBase {
	
	private bool performingDownload = false;
	
	private float progress = 0;

	// Use this for initialization
	void Awake () {
	
	}
	
	
	protected override IEnumerator PerformDownload(string url)
	{
		bool useCache = false;
		HTTP.Request httpRequest = new HTTP.Request("GET",url,useCache);
		if (AppSettings.IsEnterprise)
		{
			Debug.Log ("is enterprise: " + AppSettings.IsEnterprise);
			httpRequest.SetHeader("X-Ent","1");
			// Nested, so X-Pre is only ever sent together with X-Ent.
			if (AppSettings.IsPreviewEnabled)
			{
				Debug.Log ("is preview: " + AppSettings.IsPreviewEnabled);
				httpRequest.SetHeader("X-Pre", "1");
			}
		}
		httpRequest.SetHeader("X-NoEmbed","1");
		progress = 0;
		httpRequest.Send ();
		while (!httpRequest.isDone)
		{
			yield return false;
			progress = httpRequest.Progress;
		}
		
		if ( httpRequest.exception != null )
		{
			Debug.LogError(string.Format("Failed To Download!\n{0}",httpRequest.exception.Message));
			HandleDownloadFailedEvent(httpRequest.exception.Message, url);
		}
		else if ( httpRequest.response.status >= 400 )
		{
			HandleDownloadFailedEvent(httpRequest.response.status.ToString(), url);
		}
		else
		{
			string response = httpRequest.response.Text;
			
			Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
			List<string> availableHeaders = httpRequest.response.AvailableHeaders();
			if (availableHeaders != null)
			{
				int count = 0;
				while (count < availableHeaders.Count)
				{
					string currentKey = availableHeaders[count];
					responseHeaders.Add(currentKey,httpRequest.response.GetHeader(currentKey));
					count += 1;
				}
			}
			
			HandleDownloadCompleteEvent(response, url, responseHeaders);
		}
		
		// Unlike the other downloaders, progress is not reset here, so PollDownloadProgress keeps
		// its last value after the request ends.
		yield return true;
	}
	
	public override float PollDownloadProgress ()
	{
		return this.progress;
	}
	/// <summary>
	/// Falls back to the base implementation, which returns 0.
	/// </summary>
	public override float PollDownloadSize ()
	{
		return base.PollDownloadSize ();
	}
}
