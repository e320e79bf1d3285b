/*
 * Downloads a URL with WWW and writes the bytes to a file instead of passing them on. The
 * coroutine polls progress until the request is done or downloadTimeCap is reached, then builds
 * the target path from SavePath. It copies the data in 2048-byte chunks, optionally spread over
 * frames. The completion event carries the saved file path as the downloaded object.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class EEDownloader_FileSaver : EEDownloaderBase
{
	public bool SavePathRelativeToTempCache = true;
	public bool LocalFileIsSequential = false;
	
	public int SaveChunksPerFrame;
	
	public string SavePath;
	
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
		Debug.LogError ("YES");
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
				yield return new WaitForEndOfFrame();
			}
		}
		
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			HandleDownloadFailedEvent(www.error, url);
		}
		else
		{
			/// WE ASSUME THAT WWW.BYTES has been downloaded and is in memory now, so we save it to a large file
			
			bool fileSaved = false;
			MemoryStream inStream = null;
			FileStream outStream = null;
			
			// For example, SavePath "maps/a.bin" becomes "/maps/a.bin"; with
			// SavePathRelativeToTempCache it then becomes Application.temporaryCachePath +
			// "/maps/a.bin", otherwise the slash-prefixed path is used as is.
			string calcSavePath = !this.SavePath.StartsWith ("/")? "/"+this.SavePath : this.SavePath;
			calcSavePath = SavePathRelativeToTempCache?Application.temporaryCachePath + calcSavePath : calcSavePath;
			Debug.LogError ("SHOULD HAVE SAVED TO: " + calcSavePath);
			try
			{				
				
				// Creates the parent folder of the target, which is everything before the last
				// '/'.
				int lastSlashIndex = calcSavePath.LastIndexOf("/");
				if (lastSlashIndex > -1)
				{
					string newDirectory = calcSavePath.Substring(0, lastSlashIndex);
					if (newDirectory.Length > 0) {
						Directory.CreateDirectory(newDirectory);
					}
				}
				
				inStream = new MemoryStream(www.bytes);
			 	 outStream = new FileStream(calcSavePath, FileMode.Create);
			}
			catch (Exception e)
			{
				Debug.LogError("EEDownloader_FileSaver.PerformDownload: Failed to save bytes to file. URL: " + url + "\n" + e.Message);
			}
			
			// Both streams must have opened; if either constructor threw, nothing is written and
			// the failure event fires with "Failed to save file".
			if (inStream != null && outStream != null)
			{
				
				int bufferSize = 2048;
				int size = 0;
				byte [] buffer = new byte[bufferSize];
				int chunkCount = 0;
				while ((size = inStream.Read (buffer,0,bufferSize)) > 0)
				{
					outStream.Write(buffer, 0, size);
					// A SaveChunksPerFrame of 0 or less writes everything in one frame; for
					// example, a 10240-byte file is 5 chunks, and a value of 2 yields after chunks
					// 2 and 4.
					if (SaveChunksPerFrame > 0)
					{
						chunkCount += 1;
						if (chunkCount >= SaveChunksPerFrame)
						{
							yield return new WaitForEndOfFrame();
							chunkCount = 0;
						}
					}
				}
					
				inStream.Close();
				outStream.Close();
				fileSaved = true;	
				
			}
			
			if (fileSaved)
			{
			
				HandleDownloadCompleteEvent(calcSavePath, url, www.responseHeaders);
			}
			else
			{
				HandleDownloadFailedEvent("Failed to save file", url);
			}
		}
		
		dlProgress = 0;
		dlSize = 0;
		yield return true;
		
	}
}
