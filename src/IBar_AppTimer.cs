/*
 * Raises the static AppTimerEvent each time frame time passes RepeatDuration, passing
 * CustomMessage and the real seconds since this component's Awake. Because the event is static,
 * every subscriber hears every instance.
 */
using UnityEngine;

/// <summary>
/// Helper for Performance Monitoring
/// Ticks at Realtime Per Frame
/// </summary>
public class IBar_AppTimer : MonoBehaviour {

    public float RepeatDuration;

    public string CustomMessage = "Running";

    float repeatTimer;
    float appStartTime;
    public delegate void AppTimerDelegate(string msg, float duration);

    public static event AppTimerDelegate AppTimerEvent;

    void Awake(){
        appStartTime = Time.realtimeSinceStartup;
    }
	// Update is called once per frame
	void Update () {
        repeatTimer += Time.deltaTime;

        if (repeatTimer > RepeatDuration) {

            // Subtracting instead of zeroing keeps any overshoot: with RepeatDuration 1 and a
            // timer of 1.02, the next interval starts at 0.02.
            repeatTimer -= RepeatDuration;
                        
            RaiseAppTimerEvent(CustomMessage, Time.realtimeSinceStartup - appStartTime );
        }
	}
    
    void RaiseAppTimerEvent(string msg, float duration) {
        if (AppTimerEvent != null) {
            AppTimerEvent(msg, duration);
        }
    }
}
