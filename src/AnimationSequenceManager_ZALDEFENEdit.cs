/*
 * Tracks which state the required Animation component is playing, raises AnimationCompletedEvent
 * when that state ends, and can resume it after the object is re-enabled. Update first adopts a
 * playing state. On later frames it records the state's time and the realtime clock until the
 * state stops, then fires the event and clears tracking. PlayAnimation and PlayAnimationQueued
 * cross-fade to a named state, and MoveToFirstFrame poses the object at a clip's start.
 * ResumeAnim, called from OnEnable, restarts the tracked state from the saved time as
 * SequenceBehaviour directs.
 */
using UnityEngine;

[RequireComponent( typeof(Animation) )]
public class AnimationSequenceManager_ZALDEFENEdit : MonoBehaviour
{
    /// <summary>
    /// None leaves the animation alone on re-enable. Resume restarts at the last tracked clip time.
    /// ResumeWithRealtime also adds the real seconds that passed since the state was last seen.
    /// </summary>
    public enum AnimationEnableDisableBehaviour
    {
        None, Resume, ResumeWithRealtime,
    }
    public AnimationEnableDisableBehaviour SequenceBehaviour = AnimationEnableDisableBehaviour.None;

    public delegate void AnimationSequenceEvent( string animName );
    public event AnimationSequenceEvent AnimationCompletedEvent;

    /// <summary>
    /// The state being tracked. When it is null, Update looks for a playing state on the next
    /// frame.
    /// </summary>
    AnimationState currentAnimState;
    /// <summary>
    /// The clip time and realtime clock recorded each frame while a state is tracked; ResumeAnim
    /// uses both to pick the restart point.
    /// </summary>
    float trackedAnimTime;
    float animStoppedTime;

    public float DesiredAnimSpeed = 1.0f;

    void Update()
    {
        // With nothing tracked, this adopts the first state the Animation reports as playing. The
        // completion check for that state waits until the next frame.
        if( currentAnimState == null
            && animation.isPlaying )
        {
            foreach( AnimationState state in animation )
            {
                if( state != null )
                {
                    if( animation.IsPlaying( state.name ) )
                    {
                        currentAnimState = state;
                        break;
                    }
                }
            }
        }
        else if( currentAnimState != null )
        {
            // Saved every frame, so after OnDisable these values hold the last frame on which the
            // state was seen.
            trackedAnimTime = currentAnimState.time;
            animStoppedTime = Time.realtimeSinceStartup;

            // A disabled state and a stopped Animation both count as finished. The event fires
            // once and tracking is then cleared, so it cannot fire again for the same run.
            if( !currentAnimState.enabled
                || !animation.isPlaying )
            {
                Debug.LogError( "Finished: " + currentAnimState.name );

                RaiseAnimationSequenceEvent( AnimationCompletedEvent, currentAnimState.name );

                currentAnimState = null;
            }
        }
    }

    void Start()
    {
        init();
    }

    void OnEnable()
    {
        registerListeners();

        ResumeAnim();
    }
    void OnDisable()
    {
        unregisterListeners();
    }

    void init()
    {

    }

    void registerListeners()
    {
    }

    void unregisterListeners()
    {

    }

    /// <summary>
    /// The event is passed in as a parameter and null-checked, so raising it with no subscribers
    /// does nothing.
    /// </summary>
    void RaiseAnimationSequenceEvent( AnimationSequenceEvent toRaise, string animName )
    {
        if( toRaise != null )
        {
            toRaise( animName );
        }
    }

    /// <summary>
    /// The switch happens only when the named state differs from the tracked one, so asking for the
    /// clip already tracked does not restart the 0.3 s cross-fade.
    /// </summary>
    public void PlayAnimation( string animToPlay, float atNormalizedTime = 0, PlayMode playBehaviour = PlayMode.StopAll )
    {
        if( !string.IsNullOrEmpty( animToPlay ) )
        {
            AnimationState animState = EEAnimationHelper.AnimStateForString( animation, animToPlay );
            if( animState != null )
            {
                if( animState != currentAnimState )
                {
                    // Replacing the tracked state means the previous clip will never raise
                    // AnimationCompletedEvent.
                    currentAnimState = animState;

                    animation.CrossFade( animToPlay, 0.3f );
                }
            }
        }
    }

    public void PlayAnimationQueued( string animToPlay, float atNormalizedTime = 0, PlayMode playBehaviour = PlayMode.StopAll )
    {
        if( !string.IsNullOrEmpty( animToPlay ) )
        {
            AnimationState animState = EEAnimationHelper.AnimStateForString( animation, animToPlay );
            if( animState != null )
            {
                if( animState != currentAnimState )
                {
                    // a state queued behind a playing one is tracked by Update once it runs
                    if( !animation.isPlaying )
                    {
                        // When nothing is playing, the queued clip starts at once, so it is
                        // tracked straight away.
                        currentAnimState = animState;
                    }

                    animation.CrossFadeQueued( animToPlay, 0.3f );
                }
            }
        }
    }

    /// <summary>
    /// Stops the Animation and zeroes the tracked time. If a state is still tracked, the next
    /// Update sees the stop and raises AnimationCompletedEvent for it.
    /// </summary>
    public void Reset()
    {
        trackedAnimTime = 0;
        animStoppedTime = Time.realtimeSinceStartup;
        animation.Stop();
    }

    /// <summary>
    /// Plays the named state just long enough to sample frame 0 onto the object, then stops it. The
    /// state stays tracked, so the next Update reports it as completed.
    /// </summary>
    public void MoveToFirstFrame( string animToPlay, bool play )
    {
        if( !string.IsNullOrEmpty( animToPlay ) )
        {
            AnimationState animState = EEAnimationHelper.AnimStateForString( animation, animToPlay );
            if( animState != null )
            {
                currentAnimState = animState;

                // Time is set to 0 before Play so playback starts at the clip's beginning, and set
                // again after sampling before the stop.
                animState.time = 0.0f;

                animation.Play( currentAnimState.name );
                gameObject.SampleAnimation( animState.clip, 0 );
                animState.time = 0.0f;
                animation.Stop( currentAnimState.name );
            }
        }
    }
    
    /// <summary>
    /// Example with ResumeWithRealtime: the state was last seen at clip time 2.0 s and realtime
    /// 10.0 s, and the object is re-enabled at realtime 13.5 s, so playback restarts at 5.5 s. With
    /// None, nothing is restarted.
    /// </summary>
    void ResumeAnim()
    {
        if( currentAnimState != null )
        {
            if( SequenceBehaviour == AnimationEnableDisableBehaviour.Resume )
            {
                currentAnimState.time = trackedAnimTime;
                animation.Play( currentAnimState.name );
            }
            else if( SequenceBehaviour == AnimationEnableDisableBehaviour.ResumeWithRealtime )
            {
                currentAnimState.time = trackedAnimTime + ( Time.realtimeSinceStartup - animStoppedTime );
                animation.Play( currentAnimState.name );
            }
        }
    }
}
