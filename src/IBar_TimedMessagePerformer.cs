/*
 * Raises the static TimedMessageEvent with Message each time accumulated frame time passes
 * RepeatDuration.
 */
using UnityEngine;

public class IBar_TimedMessagePerformer : MonoBehaviour {

    public float RepeatDuration;

    public string Message = "Running";

    float repeatTimer;
    public delegate void TimedMessageDelegate(string msg);

    public static event TimedMessageDelegate TimedMessageEvent;
	// Update is called once per frame
	void Update () {
        repeatTimer += Time.deltaTime;

        if (repeatTimer > RepeatDuration) {

            // Overshoot carries into the next interval, and the event fires at most once per
            // frame.
            repeatTimer -= RepeatDuration;
            
            RaiseTimedMessageEvent(Message);
        }
	}

    void RaiseTimedMessageEvent(string msg) {
        if (TimedMessageEvent != null) {
            TimedMessageEvent(msg);
        }
    }
}
