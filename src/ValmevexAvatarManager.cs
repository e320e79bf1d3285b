/*
 * Runs a holographic presenter as a state machine. SwitchState calls ExitState and then
 * EnterState, and entering a state picks a video name, hands it to VideoManager and can start a
 * matching animation. OnVideoFinished decides what comes next. Intro moves on to Idle, and Idle
 * keeps picking another idle clip. The topic states raise AvatarSectionFinishedEvent and wait for
 * the next SwitchState call. Visibility is handled by fading the AvatarMaterials colour changers
 * in or out around each video.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ValmevexAvatarManager : MonoBehaviour
{
    /// <summary>
    /// A forward run stops at colour 2 and shows the avatar; a backward run stops at colour 1 and
    /// hides it. Null entries are skipped.
    /// </summary>
    public MaterialColorChanger_ZALDEFENEdit[] AvatarMaterials;
    public MaterialColorChanger_ZALDEFENEdit[] ParticleMaterials;
    public VideoSequenceInterface VideoManager;
    public AnimationSequenceManager AnimManager;
    public VideoAnimMatcher_ZALDEFENEdit VideoAnimWatcher;    	
    public string VideoName_Intro;
    public string VideoName_Idle;
    /// <summary>
    /// Alternate idle clips. One is picked at random after the main idle video ends, if the chance
    /// roll passes.
    /// </summary>
    public List<string> VideoName_IdleBs;
    /// <summary>
    /// Compared with Random.Range(0, 1). At the default 1.0 practically every roll passes, and at 0
    /// none does.
    /// </summary>
    public float RandomIdleVideoChance =1.0f;
    public string VideoName_InteractiveExperience;
    public string VideoName_GlobalInnovation;
    public string VideoName_ElteraValmevexAlliance;       	
    public string VideoName_Contact;
    public string AnimName_Intro;

    /// <summary>
    /// Starts as None, the first enum value, so the first SwitchState to any other state runs
    /// EnterState.
    /// </summary>
    private AvatarBehaviourType currentState;
    /// <summary>
    /// Read back from VideoManager after each PlayRequest. LoadNewIdleVideo uses it to alternate
    /// between the main and alternate idle clips.
    /// </summary>
    private string currentlyPlayingVideoName;
	
	public AnimationSequenceManager AvatarAnimManager;	
	public string AnimationName_Extra;

    #region Events

    public enum AvatarBehaviourType
    {
        None,
        Intro,
        Idle,
        InteractiveExperience,
        GlobalInnovation,
        ElteraValmevexAlliance,        
        Contact                
    }

    #endregion

    #region Delegates

    #region Event Listener Delegates

    public delegate void AvatarDelegate(AvatarBehaviourType info);
    /// <summary>
    /// Subscribers receive the state whose video just ended.
    /// </summary>
    public event AvatarDelegate AvatarSectionStartedEvent;
    public event AvatarDelegate AvatarSectionFinishedEvent;
	

    #endregion

    #endregion

    #region Interface

    /// <summary>
    /// Sets every avatar colour changer to lerp value 0 and stops its sequence, so the intro always
    /// starts from the same material state.
    /// </summary>
    public void ResetSequence()
    {
        ResetColorChangers(AvatarMaterials);
    }

    public AvatarBehaviourType GetCurrentState()
    {
        return currentState;
    }

    /// <summary>
    /// A request for the current state is ignored, so replaying a section needs a switch through
    /// another state first. currentState changes between the exit and the enter calls, so the play
    /// methods see the new state; PlayVideo relies on this to skip the fade-in for Intro.
    /// </summary>
    public void SwitchState(AvatarBehaviourType toState)
    {
        Debug.Log("ValmevexAvatarMover.SwitchState: From" + currentState + ". To: " + toState);
        if (currentState != toState)
        {
            ExitState(currentState);
            currentState = toState;
            EnterState(currentState);
        }
    }

    public void FadeOutAvatar()
    {
        StartColorChangers(AvatarMaterials, forwards: false);
    }

    public void FadeInAvatar()
    {
        StartColorChangers(AvatarMaterials);
    }
    #endregion

    #region Updates

    private void Update()
    {
    }

    #endregion

    #region Life Cycle

    private void Start()
    {
        init();
    }

    /// <summary>
    /// Hooks are added here and removed in OnDisable, so a disabled avatar gets no video or
    /// animation callbacks and re-enabling adds no duplicate handlers. Managers assigned after
    /// OnEnable are not hooked until the next enable.
    /// </summary>
    private void OnEnable()
    {
        registerListeners();
    }

    private void OnDisable()
    {
        unregisterListeners();
    }

    #endregion

    #region Init

    private void init()
    {
    }

    #endregion

    private void registerListeners()
    {
        if (AnimManager != null)
        {
            AnimManager.AnimationCompletedEvent += OnAnimationCompleted;
        }

        if (VideoManager != null)
        {
            VideoManager.VideoStartedEvent += OnVideoStarted;
            VideoManager.VideoFinishedEvent += OnVideoFinished;
        }
    }

    private void unregisterListeners()
    {
        if (AnimManager != null)
        {
            AnimManager.AnimationCompletedEvent -= OnAnimationCompleted;
        }

        if (VideoManager != null)
        {
            VideoManager.VideoStartedEvent -= OnVideoStarted;
            VideoManager.VideoFinishedEvent -= OnVideoFinished;
        }
    }

    #region Helpers

    /// <summary>
    /// The event is passed in as a value and is null when nobody has subscribed.
    /// </summary>
    private void RaiseAvatarDelegate(AvatarDelegate toRaise, AvatarBehaviourType info)
    {
        //null check
        if (toRaise != null)
        {
            toRaise(info);
        }
    }

    private void RaiseAvatarSectionStartEvent(AvatarBehaviourType info)
    {
        RaiseAvatarDelegate(AvatarSectionStartedEvent, info);
    }

    private void RaiseAvatarSectionFinishedEvent(AvatarBehaviourType info)
    {
        RaiseAvatarDelegate(AvatarSectionFinishedEvent, info);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The message is lowercased before matching, so "FadeAvatarIn" also works. Only the two fade
    /// messages trigger an action; every other message is only logged.
    /// </summary>
    private void OnSequenceMessageReceived(string message)
    {
        if (String.IsNullOrEmpty(message))
        {
            return;
        }

        Debug.LogWarning("OnSequenceMessageReceived: " + message);
        message = message.ToLower();
        switch (message)
        {
            case "fadeavatarin": FadeInAvatar();
                break;
            case "fadeavatarout": FadeOutAvatar();
                break;
            case "particlesfadedin":
                break;
            case "particlesfadedout":
                break;
            case "avatarmoverstarted":
                break;
            case "avatarmoverfinished":
                break;
            default:
                break;
        }
    }

    private void OnAnimationCompleted(string animName)
    {
        // An empty name becomes "UnknownAnim". An animation "Wave" arrives downstream as
        // "wave_animcompleted".
        animName = String.IsNullOrEmpty(animName) ? "UnknownAnim" : animName;
        OnSequenceMessageReceived(animName + "_animcompleted");
    }

    private void OnVideoStarted()
    {
        StopHolographFuzz();
        switch (currentState)
        {
            case AvatarBehaviourType.Intro:
                break;
            case AvatarBehaviourType.Idle:
                break;
            case AvatarBehaviourType.InteractiveExperience:
                break;
            case AvatarBehaviourType.GlobalInnovation:
                break;
            case AvatarBehaviourType.ElteraValmevexAlliance:
                break;
            case AvatarBehaviourType.Contact:
                break;
            case AvatarBehaviourType.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The avatar fades out after every video. Intro raises the finished event and switches to
    /// Idle, and EnterState fades back in. Idle loads another clip, and PlayVideo fades back in.
    /// Topic states only raise the event, so the avatar stays faded out until the next switch.
    /// </summary>
    private void OnVideoFinished()
    {
        FadeOutAvatar();
        switch (currentState)
        {
            case AvatarBehaviourType.Intro:
                // The event fires while currentState is still Intro. If a subscriber switches
                // state inside its handler, SwitchState(Idle) still runs afterwards.
                RaiseAvatarSectionFinishedEvent(currentState);
                SwitchState(AvatarBehaviourType.Idle);
                break;
            case AvatarBehaviourType.Idle:
                LoadNewIdleVideo();
                break;
            case AvatarBehaviourType.InteractiveExperience:
                RaiseAvatarSectionFinishedEvent(currentState);
                break;
            case AvatarBehaviourType.GlobalInnovation:
                RaiseAvatarSectionFinishedEvent(currentState);
                break;
            case AvatarBehaviourType.ElteraValmevexAlliance:
                RaiseAvatarSectionFinishedEvent(currentState);
                break;
            case AvatarBehaviourType.Contact:
                RaiseAvatarSectionFinishedEvent(currentState);
                break;
            case AvatarBehaviourType.None:
                break;
            default:
                break;
        }
    }

    #endregion

    private void ExitState(AvatarBehaviourType fromState)
    {
        switch (fromState)
        {
            case AvatarBehaviourType.Intro:
                break;
            case AvatarBehaviourType.Idle:
                break;
            case AvatarBehaviourType.InteractiveExperience:
                break;
            case AvatarBehaviourType.GlobalInnovation:
                break;
            case AvatarBehaviourType.ElteraValmevexAlliance:
                break;
            case AvatarBehaviourType.Contact:
                break;
            case AvatarBehaviourType.None:
                break;
            default:
                break;
        }
    }

    private void EnterState(AvatarBehaviourType toState)
    {
        switch (toState)
        {
            case AvatarBehaviourType.Intro:
                ResetSequence();
                PlayIntroSequence();
                break;
            case AvatarBehaviourType.Idle:
                FadeInAvatar();
                LoadNewIdleVideo();
                break;
            case AvatarBehaviourType.InteractiveExperience:
                PlayInteractiveExperienceSequence();
                break;
            case AvatarBehaviourType.GlobalInnovation:
                PlayGlobalInnovationSequence();
                break;
            case AvatarBehaviourType.ElteraValmevexAlliance:
                PlayElteraValmevexAlliance();
                break;
            case AvatarBehaviourType.Contact:
                PlayContactSequence();
                break;
            case AvatarBehaviourType.None:
                break;
            default:
                break;
        }
    }

    #region Play Video

    /// <summary>
    /// The name is set on VideoManager before PlayRequest and then read back. With no VideoManager,
    /// nothing plays and no animation call is made.
    /// </summary>
    private void PlayVideo(string nameToPlay, string extraAnimationName = null)
    {
        if (currentState != AvatarBehaviourType.Intro)        //added this as we dont want to fade in the avatar here, as he is not visible before the intro
        {
        FadeInAvatar();
        }
        if (VideoManager != null)
        {
            StartHolographFuzz();
            VideoManager.VideoName = nameToPlay;
            VideoManager.PlayRequest();
            currentlyPlayingVideoName = VideoManager.VideoName;
            // A null extra animation disables VideoAnimWatcher and resets AnimManager, so every
            // plain PlayVideo call stops any running avatar animation.
            PlayAnimation(extraAnimationName);            
        }
    }

    public void StopVideo()
    {
    }
	
	/// <summary>
	/// Duplicates are kept and raise that clip's odds. For example, the list [A, A, B] picks A two
	/// times in three.
	/// </summary>
	public void AddVideoToIdleList(string idlePath)
	{
		VideoName_IdleBs.Add (idlePath );
	}
	
    /// <summary>
    /// Trace: main idle ends, so the name equals VideoName_Idle; a roll of 0.4 is below 1.0, and
    /// Random.Range(0, 3) returns 0 to 2 to pick an alternate. When that alternate ends, the name
    /// no longer matches, so the main idle plays next. The idle videos therefore alternate main,
    /// alternate, main.
    /// </summary>
    private void LoadNewIdleVideo()
    {
        
		bool shouldPlayIdleB = (currentlyPlayingVideoName == VideoName_Idle) && (UnityEngine.Random.Range(0.0f, 1.0f) < RandomIdleVideoChance);
		string nameOfVideoToPlay = null;
		if( shouldPlayIdleB )
		{
			// With an empty list, Range(0, 0) returns 0, the bounds check fails, and the main idle
			// clip is used instead.
			int randomIdleBNum = UnityEngine.Random.Range(0, VideoName_IdleBs.Count);
			if( randomIdleBNum < VideoName_IdleBs.Count )
			{
				nameOfVideoToPlay = VideoName_IdleBs[randomIdleBNum];
			}	
		}
		
		if (String.IsNullOrEmpty(nameOfVideoToPlay))
        {
			
			Debug.Log("AvatarManager: LoadNewIdleVideo:"+nameOfVideoToPlay+" | "+shouldPlayIdleB );
			nameOfVideoToPlay = VideoName_Idle;
        }
		
		
        // Relies on ValmevexSequenceManager.Instance being available whenever an idle video loads.
        ValmevexSequenceManager.Instance.DoParticles();
        PlayVideo(nameOfVideoToPlay, null);
    }

    /// <summary>
    /// PlayVideo clears animations through PlayAnimation(null), so the intro animation must be
    /// requested after it, not before.
    /// </summary>
    private void PlayIntroSequence()
    {
        StartHolographFuzz();
        PlayVideo(VideoName_Intro);
        PlayAnimation( AnimName_Intro );			            
    }

    private void PlayInteractiveExperienceSequence()
    {
        PlayVideo(VideoName_InteractiveExperience);        
    }
	
	private void PlayGlobalInnovationSequence()
    {
        PlayVideo(VideoName_GlobalInnovation);        
    }
	
	private void PlayElteraValmevexAlliance()
    {
        PlayVideo(VideoName_ElteraValmevexAlliance);        
    }

    /// <summary>
    /// Same order as the intro: the video first, then AnimationName_Extra, so the reset inside
    /// PlayVideo does not cancel it.
    /// </summary>
    private void PlayContactSequence()
    {
        PlayVideo(VideoName_Contact);
        PlayAnimation(AnimationName_Extra);
    }

    /// <summary>
    /// An empty name stops both paths: the watcher is disabled and AnimManager is reset.
    /// </summary>
    private void PlayAnimation(string animName)
    {		
		if (!String.IsNullOrEmpty(animName))
        {          
		
			if(VideoAnimWatcher != null)       //if we have a VideoAnimMatcher deal with it there - tells it to play on next frame (which triggers from video frame)
			{ 				
				VideoAnimWatcher.AnimationNameToPlay = animName; 
				VideoAnimWatcher.OneShotAllowedToPlayAnimation = true;
				VideoAnimWatcher.enabled = true;				
			}
			else if(AnimManager!= null)        //if not just play. any wait and timings etc should be taken care of by the VideoAnimMatcher
			{	
				AnimManager.PlayAnimation( animName, 0.0f, false, PlayMode.StopAll, QueueMode.PlayNow, 1, 0);						
			}
        }
		else
		{
			if(VideoAnimWatcher != null)
			{ 
				VideoAnimWatcher.enabled = false;				
			}
			if(AnimManager!= null)        
			{	
				AnimManager.Reset();					
			}
		}
    }
	
	#endregion

    #region Sequence Manager

    private void StartHolographFuzz()
    {
    }

    private void StopHolographFuzz()
    {
    }

    #endregion
    #region Material Manager

    /// <summary>
    /// A null array or null entries are skipped without error.
    /// </summary>
    private static void ResetColorChangers(MaterialColorChanger_ZALDEFENEdit[] colorChangers, float toLerpVal = 0)
    {
        if (colorChangers == null)
        {
            return;
        }

        for (int i = 0; i < colorChangers.Length; i++)
        {
            MaterialColorChanger_ZALDEFENEdit changer = colorChangers[i];
            if (changer != null)
            {
                changer.SetColorAndStopSequence(toLerpVal);
            }
        }
    }

    /// <summary>
    /// fromCurrentAlpha is passed straight through to each changer, and the callers shown leave it
    /// false.
    /// </summary>
    private static void StartColorChangers(MaterialColorChanger_ZALDEFENEdit[] colorChangers, bool forwards = true, bool fromCurrentAlpha = false)
    {
        if (colorChangers == null)
        {
            return;
        }

        for (int i = 0; i < colorChangers.Length; i++)
        {
            MaterialColorChanger_ZALDEFENEdit changer = colorChangers[i];
            if (changer != null)
            {
                MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType stopType;
                if (forwards)
                {
                    stopType = MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType.AtColor2;
                }
                else
                {
                    stopType = MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType.AtColor1;
                }

                changer.StartSequence(forwards, stopType, fromCurrentAlpha);
            }
        }
    }

    #endregion
}
