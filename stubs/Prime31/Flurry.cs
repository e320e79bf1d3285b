// Stand-in for Prime31's Flurry plug-in (FlurryAndroid, FlurryBinding): an analytics service is not
// rebuilt; each call the scripts make is printed with its arguments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class FlurryCall
{
	internal static void Print(string call, params object[] args)
	{
		Host.Print("flurry: " + call + "(" + string.Join(", ", args.Select(a => a is Dictionary<string, string> d
			? "{" + string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value)) + "}" : a)) + ")");
	}
}

public class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds) { FlurryCall.Print("FlurryAndroid.onStartSession", apiKey, initializeInAppPurchases, enableTestAds); }
	public static void onEndSession() { FlurryCall.Print("FlurryAndroid.onEndSession"); }
	public static void logEvent(string eventName, bool isTimed) { FlurryCall.Print("FlurryAndroid.logEvent", eventName, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { FlurryCall.Print("FlurryAndroid.logEvent", eventName, parameters, isTimed); }
	public static void endTimedEvent(string eventName) { FlurryCall.Print("FlurryAndroid.endTimedEvent", eventName); }
	public static void setAge(int age) { FlurryCall.Print("FlurryAndroid.setAge", age); }
	public static void setUserID(string userId) { FlurryCall.Print("FlurryAndroid.setUserID", userId); }
}

public class FlurryBinding
{
	public static void startSession(string apiKey) { FlurryCall.Print("FlurryBinding.startSession", apiKey); }
	public static void setSessionReportsOnPauseEnabled(bool enabled) { FlurryCall.Print("FlurryBinding.setSessionReportsOnPauseEnabled", enabled); }
	public static void setSessionReportsOnCloseEnabled(bool enabled) { FlurryCall.Print("FlurryBinding.setSessionReportsOnCloseEnabled", enabled); }
}
