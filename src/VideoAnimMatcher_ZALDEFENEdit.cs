/*
 * Starts a named animation on an AnimationSequenceManager when a watched video starts. It also
 * starts it on enable if that video is already playing or no video is assigned, except in the
 * editor. A one-shot instance plays only while OneShotAllowedToPlayAnimation is set, and each play
 * that reaches the manager clears that flag, so it must be set again before the next play.
 * Pressing D runs the same path as a video start.
 */
using UnityEngine;

public class VideoAnimMatcher_ZALDEFENEdit : MonoBehaviour
{
    public VideoSequenceInterface VideoControllerToWatch;
    public AnimationSequenceManager AnimationManagerToPlay;
    public string AnimationNameToPlay;

    public bool IsOneShot;

    public bool OneShotAllowedToPlayAnimation;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.D)) { OnVideoStarted(); }
    }

    void Start()
    {
        init();
    }

    void OnEnable()
    {
        registerListeners();

        bool shouldStartAnim = ( VideoControllerToWatch == null || VideoControllerToWatch.IsPlaying() );
        Debug.Log( "VideoAnimMatcher.OnEnable: shouldStartAnim: " + shouldStartAnim);

        if( Application.isEditor )
        {
            shouldStartAnim = false;
        }

        bool isAllowedToPlay = !IsOneShot || OneShotAllowedToPlayAnimation;

        if( shouldStartAnim && isAllowedToPlay )
        {
            PlayAnimation();
        }
    }

    void OnDisable()
    {
        unregisterListeners();
    }

    void init()
    {

    }

    /// <summary>
    /// Keep the same controller assigned between OnEnable and OnDisable, because the removal uses
    /// whatever the field holds at disable time.
    /// </summary>
    void registerListeners()
    {
        if( VideoControllerToWatch != null )
        {
            VideoControllerToWatch.VideoStartedEvent += OnVideoStarted;
        }
    }

    void unregisterListeners()
    {
        if( VideoControllerToWatch != null )
        {
            VideoControllerToWatch.VideoStartedEvent -= OnVideoStarted;
        }
    }

    void OnVideoStarted()
    {
        Debug.Log( "VideoAnimMatcher.OnEnable: OnVideoStarted: " );

        if( !IsOneShot || OneShotAllowedToPlayAnimation )
        {
            PlayAnimation();
        }
    }

    void PlayAnimation()
    {
        if( AnimationManagerToPlay != null )
        {
            // The flag is cleared for non-one-shot instances too, where it has no effect on
            // playing.
            OneShotAllowedToPlayAnimation = false;

            AnimationManagerToPlay.PlayAnimation( AnimationNameToPlay, 0f, false, PlayMode.StopAll, QueueMode.PlayNow, 1, 0f );
        }
    }
}
