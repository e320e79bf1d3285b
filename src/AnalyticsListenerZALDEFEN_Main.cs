/*
 * Logs a Main app start on Awake. It subscribes to no events, so its register and unregister steps
 * do nothing.
 */
using UnityEngine;

public class AnalyticsListenerZALDEFEN_Main : AnalyticsListenerZALDEFEN
{
    protected override void OnAwakeLogic()
    {
        OnAppStarted();
    }

    protected override void RegisterListeners()
    {
    }

    protected override void UnregisterListeners()
    {
    }

    // App Lifecyle Listenters

    void OnAppStarted()
    {
        AnalyticsLoggerZALDEFEN_Main.OnAppStarted();
    }
}
