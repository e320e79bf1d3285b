/*
 * Lazily creates one EECustomAnalytics whose backend is an EECustomAnalyticInterface and starts a
 * session on first use. Its static logging and session calls forward to that backend.
 */
using UnityEngine;
using System.Collections.Generic;

public class EECustomAnalytics
{
	private EEAnalyticInterface analytics;

	private static EECustomAnalytics instance;

	/// <summary>
	/// Read once, when the backend is built on the first Instance access. Set it before then, or
	/// DefaultURL is used.
	/// </summary>
	public static string AnalyticsURL;
	public string DefaultURL
	{
		get
		{
			return "http://analytics.example/logs";
		}
	}

	public static EECustomAnalytics Instance
	{
		get
		{
			if(instance == null)
			{
				// instance is assigned before StartSession runs, because StartSession reads
				// Instance again and would otherwise re-enter this branch without end.
				instance = new EECustomAnalytics();
				instance.init();
				EECustomAnalytics.StartSession();
				
			}
			return instance;
		}
	}
	private void init()
	{
		//hack
		if(instance == null)
		{
			instance = this;
		}
		
		
		if(analytics == null)
		{
			string urlForUse = string.IsNullOrEmpty(AnalyticsURL) ? DefaultURL : AnalyticsURL;
			analytics = new EECustomAnalyticInterface(urlForUse);
		}
	}
	
	public static void LogEvent(string eventName, bool timed = false)
	{
		EECustomAnalytics.Instance.analytics.LogEvent(eventName, timed);
	}
	public static void LogEvent(string eventName, string withMessage, bool timed = false)
	{
		LogEvent(eventName, withMessage, null, timed);
	}
	public static void LogEvent(string eventName, string withMessage, Dictionary<string,string> withParams, bool timed = false)
	{
		if(withParams == null)
		{
			withParams = new Dictionary<string, string>();
		}
		
		// withMessage always replaces any "m" entry, and a dictionary passed in is changed in
		// place. The backend later posts "m" as log[m].
		if(!withParams.ContainsKey("m"))
		{
			withParams.Add("m", withMessage);
		}
		else
		{
			withParams["m"] = withMessage;
		}
		
		EECustomAnalytics.Instance.analytics.logEventWithParameters(eventName, withParams, timed);
	}
	public static void LogEvent(string eventName, Dictionary<string,string> withParams, bool timed = false)
	{
		EECustomAnalytics.Instance.analytics.logEventWithParameters(eventName, withParams, timed);
		
	}
	
	public static void EndTimedEvent(string eventName)
	{
		EECustomAnalytics.Instance.analytics.EndTimedEvent(eventName);
	}
	public static void StartSession()
	{
		if(Instance.sessionStarted)
		{
			EECustomAnalytics.EndSession();
		}
		
		System.DateTime currentDate = System.DateTime.UtcNow;
		
		// Hour, minute and second are joined without separators, so 9:05:07 with a
		// realtimeSinceStartup of 12.5 gives "957.12.5". The custom backend ignores this string.
		string sessionString = string.Empty + currentDate.Hour + currentDate.Minute + currentDate.Second;
		sessionString += "." + Time.realtimeSinceStartup;
		
	
		
		EECustomAnalytics.Instance.analytics.StartSession(sessionString);
		Instance.analytics.SetSessionReportsOnCloseEnabled(true);
		Instance.analytics.SetSessionReportsOnPauseEnabled(true);
		
		Instance.sessionStarted = true;
		
	}
	public static void EndSession()
	{
		EECustomAnalytics.Instance.analytics.EndSession();
		// The custom backend's EndSession has an empty body, so only this flag changes.
		Instance.sessionStarted = false;
	}
	
	public static EEAnalyticDeviceInfo GetDeviceInfo()
	{
		return Instance.analytics.GetDeviceInfo();
	}
	
	bool sessionStarted = false;
}
