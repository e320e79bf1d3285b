using UnityEngine;

public class CachedTouch
{
    // by deafult our state is inactive
    public enum TouchState
    {
        Inactive = 0,

        Down = 1,

        Active = 2,

        Up = 3
    };

    // the processing behaviour to perform on our types
    public enum InputProcessingBehaviourType
    {
        None = 0,
        
        InvertedX,
        InvertedY,
        InvertedXY
    }

    // the uinque identifier of our touch
    private int id;

    // our processing behaviour
    private InputProcessingBehaviourType processBehaviour = InputProcessingBehaviourType.None;

    // the current state of our touch
    private TouchState currentState;

    // the start time of our touch interaction
    private float startTime;

    // the duration the touch was active
    private float tapDuration;

    // the initial position of our touch
    private Vector2 initialPos;

    // the current position of our touch
    private Vector2 currentPos;

    // the current touch delta
    private Vector2 currentDelta;

    // interface for returning our ID
    public int TouchID { get { return id; } }
    
    // get whether we're currently active
    public bool IsActive { get { return CalculateCurrentlyActive(); } }

    // get the current state of our touch
    public TouchState CurrentState { get { return currentState; } }
    
    // get the current position of our touch
    public Vector2 CurrentPos { get { return ProcessPosition(processBehaviour, CurrentPosRaw); } }
    public Vector2 CurrentPosRaw { get { return currentPos; } }

    // get the current position of our touch when we touched the
    // screen for the first time
    public Vector2 InitialPos { get { return ProcessPosition(processBehaviour, initialPos); } }
    public Vector2 InitialPosRaw { get { return initialPos; } }
    
    // get our current delta over the last change in position
    public Vector2 CurrentDelta { get { return ProcessDelta(processBehaviour, CurrentDeltaRaw); } }
    public Vector2 CurrentDeltaRaw { get { return currentDelta; } }

    // get the delta over our total position change
    public Vector2 TotalDelta { get { return ProcessDelta(processBehaviour, TotalDeltaRaw); } }
    public Vector2 TotalDeltaRaw { get { return currentPos - initialPos; } }

    // get the distance moved over the last change in position
    public float DeltaDistance { get { return Vector2.Distance(Vector2.zero, currentDelta); } }

    // get the distance moved over the entire interaction
    public float TotalDistance { get { return Vector2.Distance(currentPos, initialPos); } }
    
    // get the duration an interactio has lasted for
    public float TapDuration { get { return tapDuration; } }
    
    // get our process behaviour type
    public InputProcessingBehaviourType ProcessBehaviour { get { return processBehaviour; } }

    /// <summary>
    /// Set a new position for our touch
    /// </summary>
    public void SetPosition(Vector2 toPos, bool touchFinished=false)
    {
        // if we're currently not active this is our first interaction and we should reset our tracking values
        if(!IsActive)
        {
            currentState = TouchState.Down;

            startTime = Time.realtimeSinceStartup;
            initialPos = toPos;
            currentPos = toPos;
            currentDelta = new Vector2(0,0);
        }
        // Otherwise we update our values based on input delta
        else
        {
            currentState = TouchState.Active;

            currentDelta = toPos - currentPos;
            currentPos = toPos;
        }

        // update our tap duration
        tapDuration = Time.realtimeSinceStartup-startTime;

        // if we are finished update our state
        if(touchFinished)
            FinishTouch();
    }

    /// <summary>
    /// Finish our touch
    /// </summary>
    public void FinishTouch()
    {
        // if we're currenly active this is our last interaction
        if(IsActive)
            currentState = TouchState.Up;
        // Otherwise we are no longer active and must reset
        else
            currentState = TouchState.Inactive;
    }

    /// <summary>
    /// Set the input processing type to perform on our
    /// touch points
    /// </summary>
    public void SetProcessingBehaviour(InputProcessingBehaviourType toType)
    {
        processBehaviour = toType;
    }

    /// <summary>
    /// Set the unique identifier for our touch
    /// </summary>
    public void SetID(int toID)
    {
        id = toID;
    }

    /// <summary>
    /// Apply a set of processing behaviours to a toProcess point
    /// </summary>
    private static Vector2 ProcessPosition(InputProcessingBehaviourType processingBehaviour, Vector2 toProcess)
    {
        switch(processingBehaviour)
        {
            case InputProcessingBehaviourType.InvertedX:
            {
                return new Vector2(Screen.width-toProcess.x, toProcess.y);
            }
            case InputProcessingBehaviourType.InvertedY:
            {
                return new Vector2(toProcess.x, Screen.height-toProcess.y);
            }
            case InputProcessingBehaviourType.InvertedXY:
            {
                return new Vector2(Screen.width-toProcess.x, Screen.height-toProcess.y);
            }
            case InputProcessingBehaviourType.None:
            default:
            {
                return toProcess;
            }
        }
    }

    /// <summary>
    /// Apply a set of processing behaviours to a toProcess delta
    /// </summary>
    private static Vector2 ProcessDelta(InputProcessingBehaviourType processingBehaviour, Vector2 toProcess)
    {
        switch(processingBehaviour)
        {
            case InputProcessingBehaviourType.InvertedX:
            {
                return new Vector2(-toProcess.x, toProcess.y);
            }
            case InputProcessingBehaviourType.InvertedY:
            {
                return new Vector2(toProcess.x, -toProcess.y);
            }
            case InputProcessingBehaviourType.InvertedXY:
            {
                return new Vector2(-toProcess.x, -toProcess.y);
            }
            case InputProcessingBehaviourType.None:
            default:
            {
                return toProcess;
            }
        }
    }

    /// <summary>
    /// Calculate whether we are currently active
    /// </summary>
    private bool CalculateCurrentlyActive()
    {
        return (currentState == TouchState.Down || currentState == TouchState.Active);
    }
}
