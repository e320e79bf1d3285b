/*
 * Default downloader that declares the IDownloader events and runs PerformDownload as a coroutine
 * on this component. Subclasses override PerformDownload and the polling methods. They report
 * results through the two protected Handle helpers, because a C# event can only be raised inside
 * its declaring class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EEDownloaderBase : IDownloader
{
	/// <summary>
	/// In seconds; the WWW-based subclasses stop waiting once elapsed real time reaches this value.
	/// </summary>
	public float downloadTimeCap = 10;
	
	public override event IDownloader.DownloadComplete OnDownloadCompleteEvent;

	public override event IDownloader.DownloadFailed OnDownloadFailedEvent;
	
	protected void HandleDownloadCompleteEvent(object downloadedObject, string url, Dictionary<string, string> responseHeaders)
	{
		if (OnDownloadCompleteEvent != null)
		{
			OnDownloadCompleteEvent(downloadedObject, url, responseHeaders);
		}
	}
	
	protected void HandleDownloadFailedEvent(string msg, string url)
	{
		if (OnDownloadFailedEvent != null)
		{
			OnDownloadFailedEvent(msg, url);
		}
	}
	
	public override void Download(string url)
	{	
		base.StartCoroutine(PerformDownload(url));
	}
	public override float PollDownloadProgress()
	{
		return 0;
	}
	public override float PollDownloadSize()
	{
		return 0;
	}
	
	protected virtual IEnumerator PerformDownload(string url)
	{
		HandleDownloadFailedEvent("EEDownloaderNeedsToBeInheritedFromInOrderToWork", url);
		return null;	
	}
}
