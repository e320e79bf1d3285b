/*
 * Forwards marker, URL and video events from ElteraCSUTrackableEventHandler to the CSU analytics
 * logger, and logs an app start when the component wakes. The base class lifecycle adds and
 * removes the subscriptions, so the four += lines and the four -= lines must stay paired, or a
 * handler stays attached after disable.
 */
using UnityEngine;

public class AnalyticsListenerZALDEFEN_CSU : AnalyticsListenerZALDEFEN
{
    /// <summary>
    /// Runs from Awake after the base class registration, so app.started is logged once per
    /// component instance, whatever the enable and disable cycles do afterwards.
    /// </summary>
    protected override void OnAwakeLogic()
    {
        OnAppStarted();
    }

    protected override void RegisterListeners()
    {
        ElteraCSUTrackableEventHandler.WillAttemptToUseMarker += OnMarkerUsed;
        ElteraCSUTrackableEventHandler.UrlLaunched += OnURLLaunched;
        ElteraCSUTrackableEventHandler.VidLaunched += OnVideoLaunched;
        ElteraCSUTrackableEventHandler.FailedToUseMarker += OnMarkerFailed;
    }

    protected override void UnregisterListeners()
    {
        ElteraCSUTrackableEventHandler.WillAttemptToUseMarker -= OnMarkerUsed;
        ElteraCSUTrackableEventHandler.UrlLaunched -= OnURLLaunched;
        ElteraCSUTrackableEventHandler.VidLaunched -= OnVideoLaunched;
        ElteraCSUTrackableEventHandler.FailedToUseMarker -= OnMarkerFailed;
    }


    void OnMarkerUsed( string markerName )
    {
        AnalyticsLoggerZALDEFEN_CSU.OnMarkerUsed( markerName );
    }

    void OnURLLaunched( string url )
    {
        AnalyticsLoggerZALDEFEN_CSU.OnURLLaunched( url );
    }
    
    void OnVideoLaunched( string vidURL )
    {
        AnalyticsLoggerZALDEFEN_CSU.OnVideoLaunched( vidURL );
    }

    void OnMarkerFailed( string markerName )
    {
        AnalyticsLoggerZALDEFEN_CSU.OnMarkerFailed( markerName );
    }

    // App Lifecyle Listenters

    void OnAppStarted()
    {
        AnalyticsLoggerZALDEFEN_CSU.OnAppStarted();
    }
}
