/*
 * Adapts the analytics interface to the FlurryAndroid plugin by forwarding calls to its static
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class EEFlurryInterface : EEAnalyticInterface
{

	#region implemented abstract members of EEAnalyticInterface
	
	public void EndTimedEvent (string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	public void EndTimedEvent(string eventName, Dictionary<string,string> parameters)
	{
		// The parameters are dropped, and only the event name reaches Flurry.
		this.EndTimedEvent(eventName);
	}
	
	public void LogEvent (string eventName, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, isTimed);
	}
	
	public void logEventWithParameters (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, parameters, isTimed);
	}
	
	public void SetAge (int age)
	{
		FlurryAndroid.setAge(age);
	}
	
	public void SetGender (string gender)
	{
		// Only logs a warning, and no gender is sent.
		Debug.LogWarning("Set gender not implemented on Android");
	}
	
	public void SetSessionReportsOnCloseEnabled (bool sendSessionReportsOnClose)
	{
	}
	
	public void SetSessionReportsOnPauseEnabled (bool setSessionReportsOnPauseEnabled)
	{
	}
	
	public void SetUserId (string userID)
	{
		FlurryAndroid.setUserID(userID);
	}
	
	public void StartSession (string apiKey)
	{
		// When called from EEMonoAnalytics, the key comes from its FlurryKey.
		FlurryAndroid.onStartSession(apiKey, false, false);
	}
	
	#endregion

	public void EndSession()
	{
		FlurryAndroid.onEndSession ();
	}

	#region implemented abstract members of EEAnalyticInterface
	public EEAnalyticDeviceInfo GetDeviceInfo ()
	{

		// UniqueID is left empty, unlike the install GUID the custom backend fills in.
		return EEAnalyticDeviceInfo.StandardDeviceInfo;
	}
	#endregion
}
