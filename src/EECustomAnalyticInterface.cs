using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORTANEX.Helper;

public class EECustomAnalyticInterface : EEAnalyticInterface 
{

	private string url;
	private string userID;
	private string sessionID;
	/// <summary>
	/// Sequence number sent as log[n]. StartSession resets it to 0, and it rises by one after each
	/// event that is sent.
	/// </summary>
	private int logNumber;

	public EECustomAnalyticInterface(string serverURL)
	{
		url = serverURL;
	}

	public void EndTimedEvent (string eventName)
	{
	}

	public void EndTimedEvent (string eventName, Dictionary<string, string> parameters)
	{
	}

	public void LogEvent (string eventName, bool isTimed)
	{
		logEventWithParameters (eventName, null, isTimed);
	}

	public void logEventWithParameters (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{

		// A null or empty name sends nothing and leaves logNumber unchanged.
		if(string.IsNullOrEmpty(eventName))
		{
			return;
		}


		WWWForm form =  new WWWForm();
		form.headers.Add("Accept", "application/json");

		if(parameters == null)
		{
			parameters = new Dictionary<string, string> ();
		}
		else
		{
			// The copy keeps the renames and added keys below from changing the caller's
			// dictionary.
			parameters = new Dictionary<string, string> (parameters);
		}

		//start hack: 'm' parameter is reserved on server, use 'log[m]'
		if(parameters.ContainsKey("m") && !parameters.ContainsKey("log[m]"))
		{
			parameters.Add("log[m]", parameters["m"]);
			parameters.Remove("m");
		}
		//end hack


		if(!parameters.ContainsKey("log[n]"))
		{
			// Each default is added only when it is absent, so a caller can override it with its
			// own log[...] key.
			parameters.Add("log[n]", logNumber.ToString());//the event sequence number
		}

		if(!parameters.ContainsKey("log[e]"))
		{
			parameters.Add("log[e]", eventName); //the event name
		}

		if(!parameters.ContainsKey("log[d]"))
		{
			parameters.Add("log[d]", this.userID); //the device id
		}

		if(!parameters.ContainsKey("log[s]"))
		{
			parameters.Add("log[s]", this.sessionID); //the session id
		}

		if(!parameters.ContainsKey("log[t]"))
		{
			System.DateTime currentDate = System.DateTime.UtcNow;
			
			string currentUTCString = string.Empty + currentDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
			parameters.Add("log[t]", currentUTCString); //the event time
		}

		foreach (KeyValuePair<string, string> keyValuePair in parameters) 
		{
			string key = keyValuePair.Key;
			string value = keyValuePair.Value;
			
			// Pairs whose key or value is null or empty are dropped, including log[d] and log[s]
			// before StartSession or SetUserId sets them. Other keys are wrapped, so {"level":"3"}
			// is posted as log[level]=3.
			if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
			{
				if(!key.StartsWith("log["))
				{
					key = string.Format("{0}{1}{2}", "log[", key, "]");
				}

				
				form.AddField(key, value);
			}
			
			
			
		}
		
		
		
		WWW newWWW = new WWW(url, form);
		
		CoroutinePerformer.SharedInstance.PerformCoroutine(DownloadLogic(newWWW)); 

		logNumber ++;


	}
	
	public void SetAge (int age)
	{
	}
	
	public void SetGender (string gender)
	{
	}
	
	public void SetSessionReportsOnCloseEnabled (bool sendSessionReportsOnClose)
	{
	}
	
	public void SetSessionReportsOnPauseEnabled (bool setSessionReportsOnPauseEnabled)
	{
	}
	
	public void SetUserId (string toUserID)
	{
		userID = toUserID;
	}
	
	public void StartSession (string apiKey)
	{
		EEAnalyticDeviceInfo deviceInfo = GetDeviceInfo();
		// Overwrites any id given earlier to SetUserId. apiKey is not read.
		this.userID = deviceInfo.UniqueID;
		sessionID = System.Guid.NewGuid().ToString();
		logNumber = 0;
		
	
	}

	public void EndSession()
	{
	}

	public EEAnalyticDeviceInfo GetDeviceInfo()
	{
		EEAnalyticDeviceInfo deviceInfo = EEAnalyticDeviceInfo.StandardDeviceInfo;
		
		const string installGUIDKey = "EEDBSync.InstallGUID";
		string existingGUID = PlayerPrefs.GetString(installGUIDKey);
		System.Guid emptyGUID = System.Guid.Empty;
		
		// PlayerPrefs returns an empty string for a missing key, and a GUID in its default format
		// has 36 characters. Any stored value of another length is therefore replaced by a new
		// GUID, which is then saved.
		if(emptyGUID.ToString().Length != existingGUID.Length)
		{
			existingGUID = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString(installGUIDKey, existingGUID);
			PlayerPrefs.Save();
			
		}
		
		deviceInfo.UniqueID = existingGUID;

		return deviceInfo;
	}
	
	private IEnumerator DownloadLogic(WWW toDownload)
	{
		//wait until it's finished
		if(toDownload != null)
		{
			// Yields once per frame until the request finishes, then once more.
			while(!toDownload.isDone)
			{
				yield return 0;
			}
		}

		//continue loading something
		yield return 1;
	}
	
}
