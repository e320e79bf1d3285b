/*
 * Drives the AR experience around an avatar, a ground animation, four extra AR sequencers,
 * buttons, particles and sound. When the download manager raises OnDownloadsCompleted, the ground
 * plays "Intro", and AnimationSequenceEvent chains later completions into the avatar's first Intro
 * state. Clicks are raycast against ButtonLayers, and the hit object's tag is handled as a command
 * that switches avatar states. When a content section ends, its sequencer is activated and the
 * ground is filled and flipped. The FlipToVideo completion raises the static OnFlippedGround,
 * which the sequencer plays on. Its finished event brings the avatar back to Idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DORTANEX.Helper;

public class ValmevexSequenceManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so with several instances the last one to wake wins.
    /// </summary>
    public static ValmevexSequenceManager Instance;
    
    public ValmevexAvatarManager AvatarManager;
    
    public MonoSequencer Sequencer_InteractiveExperience;
    public MonoSequencer Sequencer_GlobalInnovation;
    public MonoSequencer Sequencer_ElteraValmevexAlliance;
    public MonoSequencer Sequencer_Contact;


    public LayerMask ButtonLayers;
	public Camera RayCam;
    
    /// <summary>
    /// Holds the sequencer started last; the next StartExtraARSequencer deactivates and replaces
    /// it, but ResetSequence does not clear it.
    /// </summary>
    private MonoSequencer currentExtraSequencer;
    
    public Renderer AvatarRenderer;
    public Renderer AvatarShadow;
    public ParticleSystem AvatarParticle;
	public ParticleSystem AvatarTransitionParticle;
	public ValmevexButtonManager ButtonManager;
	
	public DI_GUI.Alignment testingAlignment;
	
	public AnimationSequenceManager_ZALDEFENEdit IntroGroundAnim;
	/// <summary>
	/// Raised when the FlipToVideo ground animation completes; segment sequencers subscribe to it
	/// while enabled.
	/// </summary>
	public static Action OnFlippedGround;
	
	/// <summary>
	/// Latches after the first intro, so a later ClearMarker, such as the one following
	/// FlipToMarker, does not restart the avatar intro.
	/// </summary>
	private bool hasPlayedIntro;
	
	void OnGUI()
	{
	}
	
	void Update()
	{		
		if(Input.GetMouseButtonDown(0))
		{
			// The hit object's tag is the command string.
			GameObject candidate = RaycastHelper.Raycast(RayCam, Input.mousePosition, ButtonLayers);
			if(candidate != null)
			{
				OnSequenceMessageReceived(candidate.tag);
			}
		}
	}


    void Awake()
    {
        Instance = this;
    }
	/// <summary>
	/// Mat, AvatarTransitionParticle, ButtonManager and ButtonParticles are used without null
	/// checks, so all must be assigned.
	/// </summary>
	void Start ()
	{
		Mat.color = Color.clear;
        AvatarTransitionParticle.enableEmission = false;
		ButtonManager.CloseAllButtons(true);
		TurnOffButtonParticles();
		init();

	}

    void TurnOffButtonParticles()
    {
        foreach (ParticleSystem ps in ButtonParticles)
        {
            ps.enableEmission = false;
        }
    }

    void TurnOnButtonParticles()
    {
        foreach (ParticleSystem ps in ButtonParticles)
        {
            ps.enableEmission = true;
        }
    }
	
	void InitializeIntro()
	{
		IntroGroundAnim.PlayAnimation("Intro");
	}
	
	/// <summary>
	/// Reacts to ground animation completions by starting the next step. After the first Intro
	/// comes ClearMarker, after which TileIdle is queued and the avatar intro starts. FillMarker
	/// leads to FlipToVideo, whose end raises OnFlippedGround. FlipToMarker leads back to
	/// ClearMarker and TileIdle.
	/// </summary>
	void AnimationSequenceEvent(string animName)
	{
		if(animName == "Intro" && !hasPlayedIntro)
		{
			IntroGroundAnim.PlayAnimation("ClearMarker");
		}
	
		if(animName == "ClearMarker" && !hasPlayedIntro)
		{
            IntroGroundAnim.PlayAnimationQueued("TileIdle");
			StartSequence();
			// Set after StartSequence; from here on, ClearMarker completions start nothing in this
			// method.
			hasPlayedIntro = true;
		}
		
		if(animName == "FillMarker")
		{
			IntroGroundAnim.PlayAnimation("FlipToVideo");
		}
		
		if(animName == "FlipToVideo")
		{
			// A static Action with no subscribers is null, hence the check.
			if(OnFlippedGround != null)
			{
				OnFlippedGround();
			}
		}
		
		if(animName == "FlipToMarker")
		{
			IntroGroundAnim.PlayAnimation("ClearMarker");
            IntroGroundAnim.PlayAnimationQueued("TileIdle");
        }
	}
	
	public void FlipToMarker()
	{
		IntroGroundAnim.PlayAnimation("FlipToMarker");
	}

    // later calls custom Event in animation curve to play the video
	public void RevealVideoGround()
	{
        // The video itself starts only through the FillMarker and FlipToVideo completions handled
        // in AnimationSequenceEvent.
        TurnOffButtonParticles();
		IntroGroundAnim.PlayAnimation("FillMarker");
	}

    void OnEnable()
	{
        SoundManager.UnPause();
        registerListeners();

        // Unity stops a GameObject's coroutines when it is deactivated, so a burst cut off there
        // would leave emission on; restarting the burst turns it off after two seconds.
        if (AvatarTransitionParticle.enableEmission)
        {
            StartCoroutine(TransitionEmission());
        }
	}
	
	void OnDisable()
	{
        // All sound pauses while the manager is disabled; OnEnable resumes it.
        SoundManager.PauseAll();
		unregisterListeners();
	}

	void init()
	{
        if (RayCam == null)
        {
            RayCam = Camera.main;
        }
        // Starts from a clean state: trails off, avatar reset and all four sequencers deactivated.
        ResetSequence();

        // Sound control
        SoundManager.PlayClip("AmbientMusic", true, 0.25f, 0f);
	}

	void registerListeners()
	{
		if(AvatarManager != null)
		{
            AvatarManager.AvatarSectionStartedEvent += OnAvatarSectionStartedEvent;
			AvatarManager.AvatarSectionFinishedEvent += OnAvatarSectionFinishedEvent;
		}
		
		// Static event; the matching removal in unregisterListeners keeps a disabled manager from
		// reacting to it.
		ValmevexARVideoDownloadManager.OnDownloadsCompleted += OnDownloadsCompleted;
		
		RegisterARSequencerEvents(Sequencer_InteractiveExperience, true);
		RegisterARSequencerEvents(Sequencer_GlobalInnovation, true);
		RegisterARSequencerEvents(Sequencer_ElteraValmevexAlliance, true);
		RegisterARSequencerEvents(Sequencer_Contact, true);
		
		// IntroGroundAnim is used without a null check here and on removal, so it must be
		// assigned.
		IntroGroundAnim.AnimationCompletedEvent += AnimationSequenceEvent;
	}
	
	void unregisterListeners()
	{
		if(AvatarManager != null)
		{
            AvatarManager.AvatarSectionStartedEvent -= OnAvatarSectionStartedEvent;
			AvatarManager.AvatarSectionFinishedEvent -= OnAvatarSectionFinishedEvent;
		}
		
		ValmevexARVideoDownloadManager.OnDownloadsCompleted -= OnDownloadsCompleted;
		
		RegisterARSequencerEvents(Sequencer_InteractiveExperience, false);
		RegisterARSequencerEvents(Sequencer_GlobalInnovation, false);
		RegisterARSequencerEvents(Sequencer_ElteraValmevexAlliance, false);
		RegisterARSequencerEvents(Sequencer_Contact, false);
		
		IntroGroundAnim.AnimationCompletedEvent -= AnimationSequenceEvent;
	}
	
	void OnDownloadsCompleted()
	{
		Debug.LogError("AWJIDAIUNWDUINADIAWNDIOAWDIAWDOIMAWDMAWD");
		InitializeIntro();
	}

	
	void OnSequenceMessageReceived(string message)
	{
		if(string.IsNullOrEmpty(message))
		{
			return;
		}
		
		Debug.LogWarning("OnSequenceMessageReceived: " + message);
		
		// Lowercased so tags match the lowercase cases regardless of their capitalisation.
		message = message.ToLower();
        
        // Plays for every non-empty tag hit on ButtonLayers, whether recognised or not.
        SoundManager.PlayClip("Button1");

		switch(message)
		{
			case "seq_reset":
			{
				ResetSequence();
				break;
			}
			case "seq_start":
			{
				StartSequence();
				break;
			}
			case "seq_idle":
			{
				SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType.Idle);
				ButtonManager.OpenAllButtons();
				break;
			}
			case "acc_exar1":
			{
				SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType.InteractiveExperience);
				break;
			}
			case "acc_exar2":
			{
				SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType.GlobalInnovation);
				break;
			}
			case "acc_exar3":
			{
				SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType.ElteraValmevexAlliance);
				break;
			}
            case "acc_exar4":
            {
                SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType.Contact);
                break;
            }
			default:
			{
				break;
			}
		}
	}
	
	
	private void OnAvatarSectionFinishedEvent(ValmevexAvatarManager.AvatarBehaviourType info)
	{
		// A transition burst and a sound accompany every finished section, including None and
		// Idle.
		StartCoroutine(TransitionEmission());
        SoundManager.PlayClip("Dissolve2");
		
		Debug.LogWarning("OnAvatarSectionFinishedEvent: " + info);
		
		switch(info)
		{
            case ValmevexAvatarManager.AvatarBehaviourType.InteractiveExperience:
            {
                // The three sections that have an AR sequencer share one path. The avatar is
                // hidden, the ground flips to marker, the active button closes and the sequencer
                // takes over.
                AvatarRend.enabled = false; 
                FlipToMarker();
                TurnOffButtonParticles();
                ButtonManager.CloseCurrentButton();
                StartExtraARSequencer(Sequencer_InteractiveExperience);
                break;
            }
            case ValmevexAvatarManager.AvatarBehaviourType.GlobalInnovation:
            {
                AvatarRend.enabled = false;
                FlipToMarker();
                TurnOffButtonParticles();
                ButtonManager.CloseCurrentButton();
                StartExtraARSequencer(Sequencer_GlobalInnovation);
                break;
            }
            case ValmevexAvatarManager.AvatarBehaviourType.ElteraValmevexAlliance:
            {
                AvatarRend.enabled = false;
                FlipToMarker();
                TurnOffButtonParticles();
                ButtonManager.CloseCurrentButton();
                StartExtraARSequencer(Sequencer_ElteraValmevexAlliance);
                break;
            }
            case ValmevexAvatarManager.AvatarBehaviourType.Contact:
            {
                // Contact starts no AR sequencer. The avatar goes straight back to Idle, and the
                // contact renderers enabled when the section began are hidden again.
                TurnOnButtonParticles();
                ButtonManager.OpenAllButtons();
                StartCoroutine(TransitionEmission());
        		SoundManager.PlayClip("Dissolve3");
                foreach (Renderer r in ParticleTrailPresenter)
                {
                    r.enabled = true;
                }
                AvatarManager.FadeInAvatar();
                AvatarManager.SwitchState(ValmevexAvatarManager.AvatarBehaviourType.Idle);
                foreach(var r in RenderersForContacts)
                {
                    r.enabled = false;
                }
                break;
            }
            case ValmevexAvatarManager.AvatarBehaviourType.None:
			{
				break;
			}
            case ValmevexAvatarManager.AvatarBehaviourType.Intro:
			{
                // The avatar's intro ending is what first opens the buttons after StartSequence.
                TurnOnButtonParticles();
				ButtonManager.OpenAllButtons();
				break;
			}
			case ValmevexAvatarManager.AvatarBehaviourType.Idle:
			{
				break;
			}
			default:
			{
                break;
			}
		}
	}
	
	
	private void OnAvatarSectionStartedEvent(ValmevexAvatarManager.AvatarBehaviourType info)
	{
		
	}

	private void OnExtraARSectionStarted()
	{
		
	}
	
	/// <summary>
	/// Runs when any registered sequencer raises SequenceFinishedEvent, or when
	/// StartExtraARSequencer receives null. It restores the avatar, its shadow, trails, particles
	/// and buttons, and returns to Idle.
	/// </summary>
	private void OnExtraARSectionFinished()
	{
		Debug.LogWarning("OnExtraARSectionFinished: " + AvatarManager.GetCurrentState());
		
		if(AvatarManager != null)
		{
            FlipToMarker();
			TurnOnButtonParticles();
			ButtonManager.OpenAllButtons();
            StartCoroutine(TransitionEmission());
            SoundManager.PlayClip("Dissolve3");
			foreach (Renderer r in ParticleTrailPresenter)
			{
				r.enabled = true;
			}
			AvatarRend.enabled = true;
            AvatarManager.FadeInAvatar();
            AvatarManager.SwitchState(ValmevexAvatarManager.AvatarBehaviourType.Idle);
            
            AvatarShadow.enabled = true;
		}
	}


    /// <summary>
    /// Two-second particle burst; overlapping runs are not cancelled. With calls at 0 s and 1 s,
    /// emission stops at 2 s when the first ends, cutting the second burst short.
    /// </summary>
    IEnumerator TransitionEmission ()
    {
        AvatarTransitionParticle.enableEmission = true;
        yield return new WaitForSeconds(2f);
        AvatarTransitionParticle.enableEmission = false;
    }


    public void DoParticles ()
    {
        StartCoroutine(TransitionEmission());
        SoundManager.PlayClip("Dissolve2");
    }

	
	/// <summary>
	/// Idle is always accepted; each content state is accepted only while the avatar is Idle, so
	/// clicks during a running section change nothing beyond the click sound.
	/// </summary>
	private void SwitchAvatarManagerstate(ValmevexAvatarManager.AvatarBehaviourType toState)
	{
		Debug.Log("SwitchAvatarManagerstate");
		
		if(AvatarManager == null)
		{
			return;
		}
		
		if(toState == ValmevexAvatarManager.AvatarBehaviourType.Idle)
		{
			AvatarRend.enabled = true;
			TurnOnButtonParticles();
			ButtonManager.OpenAllButtons();
			FlipToMarker();
            AvatarManager.SwitchState(toState);
		}
		else if(toState == ValmevexAvatarManager.AvatarBehaviourType.InteractiveExperience)
		{
			if(AvatarManager.GetCurrentState() == ValmevexAvatarManager.AvatarBehaviourType.Idle)
			{
				TurnOffButtonParticles();
				ButtonManager.OpenButton(AccButton.Button1);
				StartCoroutine(TransitionEmission());
				SoundManager.PlayClip("Dissolve2");
				AvatarManager.SwitchState(toState);
			}
		}
		else if(toState == ValmevexAvatarManager.AvatarBehaviourType.GlobalInnovation)
		{
			if(AvatarManager.GetCurrentState() == ValmevexAvatarManager.AvatarBehaviourType.Idle)
			{
                TurnOffButtonParticles();
				ButtonManager.OpenButton(AccButton.Button2);
				StartCoroutine(TransitionEmission());
				SoundManager.PlayClip("Dissolve2");
				AvatarManager.SwitchState(toState);
			}
		}
		else if(toState == ValmevexAvatarManager.AvatarBehaviourType.ElteraValmevexAlliance)
		{
			if(AvatarManager.GetCurrentState() == ValmevexAvatarManager.AvatarBehaviourType.Idle)
			{
				TurnOffButtonParticles();
				ButtonManager.OpenButton(AccButton.Button3);
				StartCoroutine(TransitionEmission());
				SoundManager.PlayClip("Dissolve2");
				AvatarManager.SwitchState(toState);
			}
		}
		else if(toState == ValmevexAvatarManager.AvatarBehaviourType.Contact)
		{
			if(AvatarManager.GetCurrentState() == ValmevexAvatarManager.AvatarBehaviourType.Idle)
			{
                TurnOffButtonParticles();
                // These stay on for the whole Contact section and are hidden when it finishes.
                foreach (Renderer r in RenderersForContacts)
                {
                    r.enabled = true;
                }
                ButtonManager.OpenButton(AccButton.Button4);
                StartCoroutine(TransitionEmission());
                SoundManager.PlayClip("Dissolve2");
                AvatarManager.SwitchState(toState);
			}
		}
	}
	
	private void StartExtraARSequencer(MonoSequencer toStart)
	{
		if(toStart != null)
		{
			if(AvatarManager != null)
			{
                foreach (Renderer r in ParticleTrailPresenter)
                {
                    r.enabled = false;
                }
                AvatarManager.FadeOutAvatar();
			}
			
            // Pauses the avatar's own video while the AR segment plays.
            AvatarManager.VideoManager.PauseRequest();
			
            // Does nothing on the first run, when no sequencer has been started yet.
            DeactivateSequencer(currentExtraSequencer);
			
            currentExtraSequencer = toStart;
			
            // Activating before StartSequence runs the segment sequencer's OnEnable, which
            // subscribes it to OnFlippedGround before RevealVideoGround can lead to the flip.
            currentExtraSequencer.gameObject.SetActive(true);
            currentExtraSequencer.StartSequence();

            // Expects a ValmevexARVideoSegmentSequencer on the sequencer's object. Without an
            // AnimManager on it, the ground is not filled, so no FlipToVideo follows from here.
            if (currentExtraSequencer.GetComponent<ValmevexARVideoSegmentSequencer>().AnimManager != null)
            {
                RevealVideoGround();
            }

            AvatarShadow.enabled = false;
		}
		else
		{
			OnExtraARSectionFinished();
		}
	}

	
	private void StartSequence()
	{
		if(AvatarManager != null)
		{
            SoundManager.PlayClip("Scan1");			
            foreach (Renderer r in ParticleTrailPresenter)
			{
				r.enabled = true;
			}
			// When the avatar's Intro section finishes, OnAvatarSectionFinishedEvent opens the
			// buttons.
			AvatarManager.SwitchState(ValmevexAvatarManager.AvatarBehaviourType.Intro);
		}
	}

	
	private void ResetSequence()
	{
        // Reached from init and from the seq_reset command.
        foreach (Renderer r in ParticleTrailPresenter)
		{
			r.enabled = false;
		}
		
		AvatarManager.ResetSequence();
		DeactivateSequencer(Sequencer_InteractiveExperience);
		DeactivateSequencer(Sequencer_GlobalInnovation);
		DeactivateSequencer(Sequencer_ElteraValmevexAlliance);
		DeactivateSequencer(Sequencer_Contact);
	}
	
	private void DeactivateSequencer(MonoSequencer toAffect)
	{
		if(toAffect != null)
		{
			// Resets before deactivating; deactivation runs the sequencer's OnDisable, which
			// detaches it from OnFlippedGround.
			toAffect.ResetSequence(0);
			toAffect.gameObject.SetActive(false);
		}
	}
	
	private void RegisterARSequencerEvents(MonoSequencer toRegister, bool subscribe)
	{
		// Unassigned fields are skipped. Every sequencer's finished event goes to the same
		// OnExtraARSectionFinished, whichever one ran.
		if(toRegister != null)
		{
			if(subscribe)
			{
				toRegister.SequenceStartedEvent += OnExtraARSectionStarted;
				toRegister.SequenceFinishedEvent += OnExtraARSectionFinished;
			}
			else
			{
				toRegister.SequenceStartedEvent -= OnExtraARSectionStarted;
				toRegister.SequenceFinishedEvent -= OnExtraARSectionFinished;
			}
		}
	}

    public Renderer AvatarRend;
    public Material Mat;

    /// <summary>
    /// Shown only while the Contact section runs.
    /// </summary>
    public List<Renderer> RenderersForContacts;

    public List<ParticleSystem> ButtonParticles;

    /// <summary>
    /// Trail renderers hidden while an AR sequencer runs and on reset, and shown again when the
    /// avatar returns.
    /// </summary>
    public List<Renderer> ParticleTrailPresenter;
}
