/*
 * Lets callers log events (plain, timed or with string parameters), end timed events, set user
 * details and session reporting, and read device info, whichever of the two analytics services
 * stands behind it.
 */
using System.Collections.Generic;

/// <summary>
/// An analytics service: the app's own log server (EECustomAnalyticInterface) or Flurry (EEFlurryInterface).
/// </summary>
public interface EEAnalyticInterface
{
	void EndTimedEvent(string eventName);
	void EndTimedEvent(string eventName, Dictionary<string, string> parameters);
	void LogEvent(string eventName, bool isTimed);
	void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed);
	void SetAge(int age);
	void SetGender(string gender);
	void SetSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose);
	void SetSessionReportsOnPauseEnabled(bool setSessionReportsOnPauseEnabled);
	void SetUserId(string userID);
	void StartSession(string apiKey);
	void EndSession();
	EEAnalyticDeviceInfo GetDeviceInfo();
}
