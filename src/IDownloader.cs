/*
 * Abstract component contract for downloaders: callers start a fetch with Download, poll progress
 * and size, and receive the outcome through the DownloadComplete or DownloadFailed event.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class IDownloader : MonoBehaviour {	
	
	public delegate void DownloadComplete( object downloadedObject, string url, Dictionary<string, string> responseHeaders);
	public abstract event DownloadComplete OnDownloadCompleteEvent;
	
	public delegate void DownloadFailed( string msg, string url );
	public abstract event DownloadFailed OnDownloadFailedEvent;
	public abstract void Download(string url);
	
	public abstract float PollDownloadProgress();
	public abstract float PollDownloadSize();
}
