/*
 * Static helpers that send IBar analytics events through ZALDEFENAnalytics under the app tag
 * "IBar". App start and web-view open, close and reset carry no message, while the other events
 * pass a string message.
 */
using UnityEngine;

public class AnalyticsLoggerZALDEFEN_IBar
{
    public static void OnAppStarted()
    {
        ZALDEFENAnalytics.Log( "IBar", "app.started" );
    }

    public static void OnAppMessage( string msg )
    {
        ZALDEFENAnalytics.Log( "IBar", "app.message", msg );
    }

    public static void OnAppTimerEvent( float duration )
    {
        // The timer duration is sent as float text under the event name app.running.
        ZALDEFENAnalytics.Log( "IBar", "app.running", duration.ToString() );
    }

    public static void OnUserRequestedLatLong( string atLatLong )
    {
        ZALDEFENAnalytics.Log( "IBar", "webview.latlongreq", atLatLong );
    }

    public static void OnMapsOpened()
    {
        ZALDEFENAnalytics.Log( "IBar", "webview.opened" );
    }

    public static void OnMapsClosed()
    {
        ZALDEFENAnalytics.Log( "IBar", "webview.closed" );
    }

    public static void OnWebViewReset()
    {
        ZALDEFENAnalytics.Log( "IBar", "webview.reset");
    }
}
