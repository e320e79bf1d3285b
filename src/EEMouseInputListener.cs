/*
 * Emulates two touches with the mouse: button 0 feeds CurrentTouchState_0 and button 1 feeds
 * CurrentTouchState_1, each taking Input.mousePosition. The most recently enabled component
 * becomes the static instance. The static getters update before returning, and the frame check in
 * UpdateLogic ensures each frame's update runs only once, whether it comes from Update or from a
 * getter. With no instance, the getters return a fresh, unconfigured EETouchInputState.
 */
using UnityEngine;

public class EEMouseInputListener : MonoBehaviour
{
    static EEMouseInputListener instance;

    public enum EEMouseInputButtonState
    {
        Off, 
        Down, 
        Up, 
        On
    };

    public EETouchInputState.EESimpleGestureDeterminationMethod TapInputListeningStyle;
    public EETouchInputState.EESimpleInputProcessingBehaviourType ProcessingBehaviour;

    // the maximum distance for which the data can be deemed a tap
    public float TapDistanceThreshold;

    // the maximum duration for which the data can be deemed a tap
    public float TapDuration = 1.0f;

    /// <summary>
    /// Starts at -1 so the update runs even on frame 0.
    /// </summary>
    private int lastUpdateFrame = -1;

    private EETouchInputState currentTouchState_0 = new EETouchInputState();
    private EETouchInputState currentTouchState_1 = new EETouchInputState ();

    public static EETouchInputState CurrentTouchState_0
    {
        get {
            if (instance != null) {
                instance.UpdateLogic ();
                return instance.currentTouchState_0;
            }

            return new EETouchInputState();
        }
    }

    public static EETouchInputState CurrentTouchState_1
    {
        get {
            if (instance != null) {
                instance.UpdateLogic ();
                return instance.currentTouchState_1;
            }

            return new EETouchInputState ();
        }
    }

    void OnEnable()
    {
        InitTouchStates ();

        // A second enabled listener replaces the first after the warning, and only the newest one
        // is read through the static getters.
        if(instance != null)
            Debug.LogWarning("An instance of EEMouseInputListener already exists. Setting Anyway", this);

        instance = this;
    }

    void Update ()
    {
        UpdateLogic ();
    }

    EEMouseInputButtonState StateForButton(int buttonID)
    {
        // Down is tested before Up, so a press and a release in the same frame reports Down. Off
        // is returned only when neither event happened and the button is not held.
        if(Input.GetMouseButtonDown(buttonID))
        {
            return EEMouseInputButtonState.Down;
        }
        else if(Input.GetMouseButtonUp(buttonID))
        {
            return EEMouseInputButtonState.Up;
        }
        else if(Input.GetMouseButton(buttonID))
        {
            return EEMouseInputButtonState.On;
        }

        return EEMouseInputButtonState.Off;
    }

    void UpdateLogic()
    {
        if(lastUpdateFrame < Time.frameCount)
        {
            lastUpdateFrame = Time.frameCount;

            UpdateMouseButtonStates ();
        }
    }

    void UpdateMouseButtonStates()
    {
        UpdateMousePosition (currentTouchState_0, StateForButton (0));
        UpdateMousePosition (currentTouchState_1, StateForButton (1));
    }

    /// <summary>
    /// An Off state passes nothing, leaving the touch state untouched. Up passes true so the touch
    /// is finished at the release position.
    /// </summary>
    void UpdateMousePosition(EETouchInputState onState, EEMouseInputButtonState forButtonState)
    {
        if(onState != null)
        {
            if(forButtonState == EEMouseInputButtonState.Down)
            {
                onState.SetCurrentPosition(Input.mousePosition, false);
            }
            else if(forButtonState == EEMouseInputButtonState.On)
            {
                onState.SetCurrentPosition(Input.mousePosition, false);
            }
            else if(forButtonState == EEMouseInputButtonState.Up)
            {
                onState.SetCurrentPosition (Input.mousePosition, true);
            }
        }
    }

    /// <summary>
    /// Settings are copied from the inspector fields on each OnEnable, so later changes take effect
    /// only after re-enabling.
    /// </summary>
    void InitTouchStates()
    {
        currentTouchState_0.SetGestureBehaviour(TapInputListeningStyle);
        currentTouchState_0.SetProcessingBehaviour(ProcessingBehaviour);
        currentTouchState_0.SetTapThresholdDuration(TapDuration);
        currentTouchState_0.SetTapThresholdDistance(TapDistanceThreshold);

        currentTouchState_1.SetGestureBehaviour(TapInputListeningStyle);
        currentTouchState_1.SetProcessingBehaviour(ProcessingBehaviour);
        currentTouchState_1.SetTapThresholdDuration(TapDuration);
        currentTouchState_1.SetTapThresholdDistance(TapDistanceThreshold);
    }
}
