/*
 * Sends the Main app's start event through ZALDEFENAnalytics under the tag "Main".
 */
using UnityEngine;

public class AnalyticsLoggerZALDEFEN_Main
{
    public static void OnAppStarted()
    {
        ZALDEFENAnalytics.Log( "Main", "app.started" );
    }
}
