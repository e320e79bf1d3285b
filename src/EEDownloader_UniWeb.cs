/*
 * Downloads a URL with HTTP.Request as a coroutine and updates dlProgress each frame. On success
 * it raises completion with the response text and a dictionary of its headers; on failure it
 * raises the failure event with the exception message or the HTTP status code.
 */
using UnityEngine;
using System; 
using System.Collections;
using System.Collections.Generic;

public class EEDownloader_UniWeb : EEDownloaderBase {
	
	private bool performingDownload = false;
	
	float dlProgress = 0;
	
	
	float dlSize = 0;

	// Use this for initialization
	void Awake () {
	
	}
	
	public override float PollDownloadProgress ()
	{
		return this.dlProgress;
	}

	public override float PollDownloadSize()
	{
		return this.dlSize;
	}
	
	protected override IEnumerator PerformDownload(string url)
	{
		HTTP.Request httpRequest = new HTTP.Request("GET",url,false);
		
		dlProgress = 0;
		dlSize = 0;
		
		httpRequest.Send ();
		while (!httpRequest.isDone)
		{
			// Yields before reading Progress, so the stored value trails the request by one frame.
			yield return false;
			dlProgress = httpRequest.Progress;
		}
		
		if ( httpRequest.exception != null )
		{
			Debug.LogError(string.Format("Failed To Download!\n{0}",httpRequest.exception.Message));
			HandleDownloadFailedEvent(httpRequest.exception.Message, url);
		}
		else if ( httpRequest.response.status >= 400 )
		{
			// Any status of 400 or above counts as failure, with the status as the message (for
			// example "404"); lower codes, such as 3xx, pass as success.
			HandleDownloadFailedEvent(httpRequest.response.status.ToString(), url);
		}
		else
		{
			string response = httpRequest.response.Text;
			
			Debug.Log ("Download Completed Successfully: " + url + " Status: "+ httpRequest.response.status);
			
			Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
			List<string> availableHeaders = httpRequest.response.AvailableHeaders();
			if (availableHeaders != null)
			{
				int count = 0;
				while (count < availableHeaders.Count)
				{
					string currentKey = availableHeaders[count];
					// Header names come from AvailableHeaders and each value from GetHeader,
					// copied into a plain dictionary to match the DownloadComplete signature.
					responseHeaders.Add(currentKey,httpRequest.response.GetHeader(currentKey));
					count += 1;
				}
			}
			
			HandleDownloadCompleteEvent(response, url, responseHeaders);
		}
		
		dlProgress = 0;
		dlSize = 0;
		yield return true;
	}
}
