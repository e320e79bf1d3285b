/*
 * Relays web-view, timed-message and app-timer events from the IBar components to the IBar
 * analytics logger, and logs an app start on Awake. The subscriptions in RegisterListeners and
 * UnregisterListeners must match one for one. The base class removes handlers before it adds them,
 * and it relies on those removals to avoid duplicate handlers.
 */
using UnityEngine;

public class AnalyticsListenerZALDEFEN_IBar : AnalyticsListenerZALDEFEN
{
    protected override void OnAwakeLogic()
    {
        OnAppStarted();
    }

    protected override void RegisterListeners()
    {
        IBar_WebViewController.WebViewOpenedEvent += OnMapsOpened;
        IBar_WebViewController.WebViewClosedEvent += OnMapsClosed;
        IBar_WebViewController.WebViewLatLongRequestedEvent += OnUserRequestedLatLong;
        IBar_WebViewController.WebViewResetEvent += OnWebViewReset;

        IBar_TimedMessagePerformer.TimedMessageEvent += OnIBarAppMessageReceived;
        IBar_AppTimer.AppTimerEvent += OnAppTimerEvent;
    }

    protected override void UnregisterListeners()
    {
        IBar_WebViewController.WebViewOpenedEvent -= OnMapsOpened;
        IBar_WebViewController.WebViewClosedEvent -= OnMapsClosed;
        IBar_WebViewController.WebViewLatLongRequestedEvent -= OnUserRequestedLatLong;
        IBar_WebViewController.WebViewResetEvent -= OnWebViewReset;

        IBar_TimedMessagePerformer.TimedMessageEvent -= OnIBarAppMessageReceived;
        IBar_AppTimer.AppTimerEvent -= OnAppTimerEvent;
    }



    void OnIBarAppMessageReceived( string msg )
    {
        AnalyticsLoggerZALDEFEN_IBar.OnAppMessage( msg );
    }

    void OnUserRequestedLatLong( Vector2 atLatLong )
    {
        // Flattens the vector into "x,y" text with x first, so (51.5, -0.12) becomes "51.5,-0.12".
        // The number format follows the current culture.
        AnalyticsLoggerZALDEFEN_IBar.OnUserRequestedLatLong( string.Format("{0},{1}",atLatLong.x,atLatLong.y) );
    }

    void OnMapsOpened()
    {
        AnalyticsLoggerZALDEFEN_IBar.OnMapsOpened();
    }

    void OnMapsClosed()
    {
        AnalyticsLoggerZALDEFEN_IBar.OnMapsClosed();
    }
    
    void OnWebViewReset()
    {
        AnalyticsLoggerZALDEFEN_IBar.OnWebViewReset();
    }

    /// <summary>
    /// Only the duration reaches the log; the msg text is not passed on.
    /// </summary>
    void OnAppTimerEvent( string msg, float duration )
    {
        AnalyticsLoggerZALDEFEN_IBar.OnAppTimerEvent(duration);
    }

    // App Lifecyle Listenters

    void OnAppStarted()
    {
        AnalyticsLoggerZALDEFEN_IBar.OnAppStarted();
    }
}
