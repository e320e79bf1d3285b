/*
 * A MonoBehaviour singleton that drives a Flurry backend. The first Instance access, or the first
 * component's Start, opens a session with the platform's key. Static LogEvent calls forward to the
 * backend, and on Android a pause ends the session while resuming starts a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class EEMonoAnalytics : MonoBehaviour
{
	/// <summary>
	/// Each component has its own backend, but the static methods only use the one on Instance.
	/// </summary>
	private EEAnalyticInterface analytics = new EEFlurryInterface();
	
	public string FlurryKey_iPhone;
	public string DefaulFlurryKey_iPhone
	{
		get
		{
			return "YOUR_FLURRY_IPHONE_KEY";
		}
	}

	public string FlurryKey_android;
	public string DefaulFlurryKey_android
	{
		get
		{
			return "YOUR_FLURRY_ANDROID_KEY";
		}
	}

	public string FlurryKey {
		get
		{
			// Android uses the Android key, while iPhone and the editor use the iPhone key, each
			// falling back to its placeholder when empty. Any other platform gets an empty string.
			if(Application.platform == RuntimePlatform.Android)
			{
				return string.IsNullOrEmpty(FlurryKey_android) ? DefaulFlurryKey_android: FlurryKey_android;
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return string.IsNullOrEmpty(FlurryKey_iPhone) ? DefaulFlurryKey_iPhone : FlurryKey_iPhone;
			}
			else if(Application.isEditor)
			{
				return string.IsNullOrEmpty(FlurryKey_iPhone) ? DefaulFlurryKey_iPhone : FlurryKey_iPhone;
			}
			
			return string.Empty;
		}
	}


	private static EEMonoAnalytics instance;

	public static EEMonoAnalytics Instance
	{
		get
		{
			if(instance == null)
			{
				// Assigned before StartSession, which reads Instance again.
				instance = DORTANEX.Helper.GameObjectHelper.GetInstanceOfComponent<EEMonoAnalytics>();
				EEMonoAnalytics.StartSession();
			}

			return instance;
		}
	}

	void Update()
	{
	}

	void Start()
	{
		init ();
	}

	void OnEnable()
	{
		registerListeners ();
	}
	
	void OnDisable()
	{
		unregisterListeners ();
	}

	

	void init()
	{
		//hack
		if(instance == null)
		{
			instance = this;
			EEMonoAnalytics.StartSession();
		}

	}

	void registerListeners()
	{
		
	}
	
	void unregisterListeners()
	{
		
	}

	void OnApplicationPause(bool pause)
	{
		// On other platforms the session keeps running across pauses.
		if(Application.platform == RuntimePlatform.Android)
		{
			
			if(pause)
			{
				EEMonoAnalytics.EndSession();
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				EEMonoAnalytics.StartSession();
			}
		}
	}


	public static void LogEvent(string eventName, bool timed = false)
	{
		Debug.Log("EEMonoAnalytics.LogEvent(" + eventName+ "," + timed +");");

		EEMonoAnalytics.Instance.analytics.LogEvent(eventName, timed);
	}
	public static void LogEvent(string eventName, string message, bool timed = false)
	{
		if(eventName != null && message!=null)
		{
			// "Level" with "Start" is logged as "Level.Start", and ".Start" keeps its single dot.
			// A null name or message logs nothing.
			if(!message.StartsWith("."))
			{
				message = message.Insert(0, ".");
			}
			EEMonoAnalytics.LogEvent(eventName + message, timed);
		}

	}
	public static void LogEvent(string eventName, Dictionary<string,string> withParams, bool timed = false)
	{
		EEMonoAnalytics.Instance.analytics.logEventWithParameters(eventName, withParams, timed);
		
	}

	public static void EndTimedEvent(string eventName)
	{
		EEMonoAnalytics.Instance.analytics.EndTimedEvent(eventName);
	}
	public static void StartSession()
	{
		// A running session is ended first, so a second call does not leave two sessions open.
		if(Instance.sessionStarted)
		{
			EEMonoAnalytics.EndSession();
		}

		EEMonoAnalytics.Instance.analytics.StartSession(EEMonoAnalytics.Instance.FlurryKey);
		EEMonoAnalytics.Instance.analytics.SetSessionReportsOnCloseEnabled(true);
		EEMonoAnalytics.Instance.analytics.SetSessionReportsOnPauseEnabled(true);

		Instance.sessionStarted = true;

		Debug.Log("Flurry Should Start");

	}
	public static void EndSession()
	{
		EEMonoAnalytics.Instance.analytics.EndSession();
		Instance.sessionStarted = false;

		Debug.Log("Flurry Should End");
	}

	
	bool sessionStarted = false;


}
