/*
 * Static helpers that send CSU analytics events through ZALDEFENAnalytics, each under the app tag
 * "CSU" with a fixed event name. The marker, URL and video events pass their string as the event
 * message.
 */
using UnityEngine;

public class AnalyticsLoggerZALDEFEN_CSU
{
    public static void OnAppStarted()
    {
        ZALDEFENAnalytics.Log( "CSU", "app.started" );
    }

    public static void OnMarkerUsed( string markerName )
    {
        ZALDEFENAnalytics.Log( "CSU", "marker.used", markerName );
    }

    public static void OnURLLaunched( string url )
    {
        ZALDEFENAnalytics.Log( "CSU", "url.launched", url );
    }

    public static void OnVideoLaunched( string vidURL )
    {
        ZALDEFENAnalytics.Log( "CSU", "vid.launched", vidURL );
    }

    public static void OnMarkerFailed( string markerName )
    {
        ZALDEFENAnalytics.Log( "CSU", "marker.failed", markerName );
    }
}
