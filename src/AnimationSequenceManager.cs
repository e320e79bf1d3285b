/*
 * Tracks which AnimationState on the required Animation component is playing and raises
 * AnimationCompletedEvent once it stops, and also offers helpers to play, seek and change speed.
 * Update does one of two things: when nothing is tracked it adopts the first playing state, and
 * when a state is tracked it records that state's time and the real time each frame.
 * PlayAnimation, MoveToFirstFrame and MoveToLastFrame set currentAnimState directly, so the next
 * Update watches that state. OnEnable calls ResumeAnim, which restarts the tracked state from the
 * last recorded time according to SequenceBehaviour. Every lookup by name goes through
 * EEAnimationHelper.AnimStateForString.
 */
using UnityEngine;


[RequireComponent(typeof(Animation))]
public class AnimationSequenceManager : MonoBehaviour
{
    /// <summary>
    /// Chooses what ResumeAnim does on re-enable. For None it does nothing. Resume restarts at the
    /// recorded time, and ResumeWithRealtime also adds the real seconds that passed while disabled.
    /// </summary>
    public enum AnimationEnableDisableBehaviour
    {
        None,
        Resume,
        ResumeWithRealtime
    }

    public AnimationEnableDisableBehaviour SequenceBehaviour;

    /// <summary>
    /// The state being watched, where null means nothing is tracked. While it is null, Update
    /// searches the component for a playing state.
    /// </summary>
    private AnimationState currentAnimState;

    /// <summary>
    /// Both fields are refreshed only in Update while a state is tracked, and Update does not run
    /// while disabled. They therefore keep the values from the last frame before disabling, which
    /// ResumeAnim uses.
    /// </summary>
    private float trackedAnimTime;
    private float animStoppedTime;

    /// <summary>
    /// Base speed used by PlayAnimation when desiredSpeed is 1; ChangeAnimationSpeed overwrites it.
    /// </summary>
    public float DesiredAnimSpeed = 1.0f;

    // Define an animation sequence event type
    public delegate void AnimationSequenceEvent(string animName);

    // Declare adata member of event type
    public event AnimationSequenceEvent AnimationCompletedEvent;

    void Update ()
    {
        if(currentAnimState == null && animation.isPlaying)
        {
            // Only the first playing state in enumeration order is kept, even if several are
            // playing, for example during a cross-fade.
            foreach (AnimationState state in animation)
            {
                if(state != null && animation.IsPlaying(state.name))
                {
                    currentAnimState = state;
                    break;
                }
            }
        }

        else if(currentAnimState != null)
        {
            trackedAnimTime = currentAnimState.time;
            animStoppedTime = Time.realtimeSinceStartup;

            // The event is raised once per tracked state because the field is cleared right after.
            // Time is recorded before this check, so the resume values reflect the final frame.
            if(!currentAnimState.enabled || !animation.isPlaying)
            {
                RaiseAnimationSequenceEvent(AnimationCompletedEvent, currentAnimState.name);
                currentAnimState = null;
            }
        }
    }

    void Start ()
    {
        init();
    }

    void OnEnable()
    {
        registerListeners ();

        // On the first enable currentAnimState is still null, so nothing resumes.
        ResumeAnim();
    }

    void OnDisable()
    {
        unregisterListeners ();
    }

    private void init ()
    {
    }

    private void registerListeners ()
    {
    }

    private void unregisterListeners ()
    {
    }

    private void RaiseAnimationSequenceEvent(AnimationSequenceEvent toRaise, string animName)
    {
        // If there are no subscribers, do nothing 
        if (toRaise != null)
        {
            // Call subscribers
            toRaise(animName);
        }
    }

    /// <summary>
    /// Returns false for an empty name or an unknown state. With a fade it always returns true;
    /// otherwise it returns the result of Play or PlayQueued. Speed example: with DesiredAnimSpeed
    /// 1, reverse true and desiredSpeed 2 the speed is -2, and with desiredSpeed 1 the speed is -1.
    /// </summary>
    public bool PlayAnimation(string animToPlay, float atNormalizedTime = 0.0f, bool reverse = false, PlayMode playBehaviour = PlayMode.StopAll, QueueMode queueBehaviour = QueueMode.PlayNow, float desiredSpeed = 1.0f, float fadeLength=0.0f)
    {
        if(!string.IsNullOrEmpty(animToPlay))
        {
            AnimationState playAnim = EEAnimationHelper.AnimStateForString(animation, animToPlay);
            Debug.Log("Playing the anim: "+animToPlay);
            if(playAnim != null)
            {
                currentAnimState = playAnim;
                if(reverse)
                    currentAnimState.speed = -DesiredAnimSpeed;
                else
                    currentAnimState.speed = DesiredAnimSpeed;

                if(desiredSpeed != 1.0f)
                    currentAnimState.speed = reverse ? -desiredSpeed : desiredSpeed;

                // Set before playing so the clip starts at this point, where 0 is the start and 1
                // is the end.
                currentAnimState.normalizedTime = atNormalizedTime;

                if(fadeLength > 0.0f)
                {
                    if(queueBehaviour == QueueMode.PlayNow)
                    {
                        animation.CrossFade(animToPlay, fadeLength);
                        
                    }
                    else
                    {
                        animation.CrossFadeQueued(animToPlay, fadeLength);
                    }

                    return true;
                }
                else
                {
                    // Without a fade, PlayNow uses Play with playBehaviour; any other queue mode
                    // goes through PlayQueued.
                    if(queueBehaviour == QueueMode.PlayNow)
                    {
                        return animation.Play(animToPlay, playBehaviour);
                    }
                    
                    return animation.PlayQueued(animToPlay, queueBehaviour, playBehaviour);
                }
            }
        }
        
        return false;
    }

    public void ChangeAnimationSpeed(string animToPlay, float toSpeed)
    {
        if(!string.IsNullOrEmpty(animToPlay))
        {
            AnimationState playAnim = EEAnimationHelper.AnimStateForString(animation, animToPlay);
            if(playAnim != null)
            {
                // Storing the value here means later PlayAnimation calls that pass desiredSpeed 1
                // also use this speed.
                DesiredAnimSpeed = toSpeed;
                playAnim.speed = toSpeed;
            }
        }
    }

    public float GetNormalizedTime(string animToRetrieve)
    {
        if(!string.IsNullOrEmpty(animToRetrieve))
        {
            AnimationState playAnim = EEAnimationHelper.AnimStateForString(animation, animToRetrieve);
            if(playAnim != null)
            {
                return playAnim.normalizedTime;
            }
        }
        
        // Empty or unknown names give 0, which cannot be told apart from a state at its start.
        return 0.0f;
    }

    /// <summary>
    /// Reports true while a state is tracked, so it can stay true for one frame after playback
    /// stops, until Update clears the field.
    /// </summary>
    public bool IsPlaying()
    {
        if(currentAnimState != null)
            return true;
        
        return false;
    }

    public bool IsPlaying(string animName)
    {
        return animation.IsPlaying(animName);
    }


    public void MoveToFirstFrame(string animToPlay, bool play)
    {
        if(!string.IsNullOrEmpty(animToPlay))
        {
            AnimationState playAnim = EEAnimationHelper.AnimStateForString(animation, animToPlay);
            if(playAnim != null)
            {
                // The state is tracked but left stopped, so the next Update sees nothing playing
                // and raises AnimationCompletedEvent for it.
                currentAnimState = playAnim;
                animation.Stop(currentAnimState.name);
                animation.Stop();
                playAnim.time = 0f;
                animation.Play(currentAnimState.name);
                // Sampling at 0.001 seconds poses the GameObject at the clip's first frame while
                // the clip is briefly playing; the state is then stopped with its time back at 0.
                this.gameObject.SampleAnimation(playAnim.clip, 0.001f);
                playAnim.time = 0f;
                animation.Stop(currentAnimState.name);
            }
        }
    }

    public void MoveToLastFrame(string animToPlay)
    {
        if(!string.IsNullOrEmpty(animToPlay))
        {
            AnimationState playAnim = EEAnimationHelper.AnimStateForString(animation, animToPlay);
            if(playAnim != null)
            {
                currentAnimState = playAnim;
                animation.Stop(currentAnimState.name);
                animation.Stop();
                currentAnimState.time = currentAnimState.length;
                animation.Play(currentAnimState.name);
                // Samples at the clip length to pose the last frame, then stops with the time left
                // at the end. As with MoveToFirstFrame, the next Update raises the completed
                // event.
                this.gameObject.SampleAnimation(currentAnimState.clip, currentAnimState.length);
                currentAnimState.time = currentAnimState.length;
                animation.Stop(currentAnimState.name);
            }
        }
    }

    public void Reset()
    {
        // Clearing tracking first means no completed event fires for the stopped animation.
        currentAnimState = null;
        trackedAnimTime = 0.0f;
        animStoppedTime = 0.0f;

        // Poses the object at the start of the component's default clip before stopping
        // everything.
        this.gameObject.SampleAnimation(animation.clip, 0.001f);
        animation.Stop();
    }

    private void ResumeAnim()
    {
        if(currentAnimState != null)
        {
            if(SequenceBehaviour == AnimationEnableDisableBehaviour.Resume)
            {
                currentAnimState.time = trackedAnimTime;
                animation.Play(currentAnimState.name);
            }
            else if(SequenceBehaviour == AnimationSequenceManager.AnimationEnableDisableBehaviour.ResumeWithRealtime)
            {
                // Example: stopped at time 1.5 with realtimeSinceStartup at 10, then re-enabled at
                // 12, gives time 3.5; Resume would give 1.5.
                currentAnimState.time = trackedAnimTime+(Time.realtimeSinceStartup-animStoppedTime);
                animation.Play(currentAnimState.name);
            }
        }
    }
}
