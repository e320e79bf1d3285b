/*
 * Plays one downloaded AR video as a sequencer step, started not by StartSequence but by the
 * static ValmevexSequenceManager.OnFlippedGround, which it listens to only while enabled. The flip
 * shows AdditionalContent and the skip renderer and calls StartVideo, which hands VideoName to
 * VideoManager or finishes at once if either is missing. OnVideoComplete is reached from the
 * video's finished event, from a click on an object named "Skip", or from that fallback. It hides
 * the video and calls Exit, which raises the finished event the manager waits for.
 */
using UnityEngine;

public class ValmevexARVideoSegmentSequencer : MonoSequencer
{
    // Animation
	public AnimationSequenceManager AnimManager;
    public VideoSequenceInterface VideoManager;
	public GameObject AdditionalContent;

	public string AnimationName_Intro;
	public string AnimationName_Outro;
    /// <summary>
    /// Set by the download manager when the matching "ar_" file finishes; while empty, StartVideo
    /// ends the sequence immediately.
    /// </summary>
    public string VideoName;


    //Splash
	public DI_GUI.Alignment Splash_ContainerAlignment;
	public DI_GUI.Alignment Splash_ExitButtonAlignment;
	public DI_GUI.Alignment Splash_ExternalURLAlignment;
	public DI_GUI.Alignment Splash_InfoAlignment;

	public Texture2D Splash_BackgroundTexture;
	public Texture2D Splash_ExitButtonTexture;
	public Texture2D Splash_ExternalURLTexture;
	public Texture2D Splash_InfoTexture;

	
	/// <summary>
	/// Gates both the OnGUI splash and the G-key exit; Exit clears it.
	/// </summary>
	private bool shouldDisplaySplash;

	public Material ARVideoMaterial;

	void OnGUI()
	{
		if(shouldDisplaySplash)
		{
			// Computed once per OnGUI call; the button rects below are placed relative to it.
			Rect containerRect = Splash_ContainerAlignment.GetCalculatedRect();
			Rect rect = containerRect;
			if(Splash_BackgroundTexture != null)
			{
				GUI.DrawTexture(rect, Splash_BackgroundTexture);
			}

			if(Splash_ExitButtonTexture != null)
			{
				rect = Splash_ExitButtonAlignment.GetCalculatedRect(containerRect);
				GUI.DrawTexture(rect, Splash_ExitButtonTexture);
				// An unstyled, textless button laid over the texture makes the image itself the
				// click target.
				if(GUI.Button(rect, string.Empty, GUIStyle.none))
				{
					Exit();
				}
			}
			
			if(Splash_InfoTexture != null)
			{
				rect = Splash_InfoAlignment.GetCalculatedRect(containerRect);
				GUI.DrawTexture(rect, Splash_InfoTexture);
				if(GUI.Button(rect, string.Empty, GUIStyle.none))
				{
				}
			}
			
			if(Splash_ExternalURLTexture != null)
			{
				rect = Splash_ExternalURLAlignment.GetCalculatedRect(containerRect);
				GUI.DrawTexture(rect, Splash_ExternalURLTexture);
				if(GUI.Button(rect, string.Empty, GUIStyle.none))
				{
				}
			}
		}
	}
    
	void Update()
	{
		// just for testing
		
		if(Input.GetKeyDown(KeyCode.G) && shouldDisplaySplash)
		{
			Exit();
		}

		// isActive is true only from StartVideo until OnVideoComplete or StopSequence, so clicks
		// are raycast only while a video plays.
		if (isActive && Input.GetMouseButtonDown(0))
		{
			Raycaster.Raycast(Input.mousePosition, ARCamera);
			var hitObject = Raycaster.GetRaycastObject();

			if (hitObject != null)
			{
				// The transform name must match exactly, including case.
				if (hitObject.transform.name == "Skip")
				{
                    OnVideoComplete();
				}
			}
		}
	}
	
	void Start ()
	{
		// ARVideoMaterial and SkipRenderer are used without null checks, so both must be assigned;
		// the material stays clear until the ground flip sets it white.
		ARVideoMaterial.color = Color.clear;
		init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	void OnDisable()
	{
		unregisterListeners();
	}
	
	void init ()
	{
        SkipRenderer.enabled = false;
    }

	void registerListeners()
	{
		// Static event: every enabled instance hears each flip, so only sequencers whose
		// GameObject is active respond, because deactivation runs OnDisable and unsubscribes.
		ValmevexSequenceManager.OnFlippedGround += OnFlippedGround;

		if(AnimManager != null)
		{
			AnimManager.AnimationCompletedEvent += OnAnimationComplete;
		}

        if(VideoManager != null)
		{
			VideoManager.VideoFinishedEvent += OnVideoComplete;
		}
	}
	
	void unregisterListeners()
	{
        ValmevexSequenceManager.OnFlippedGround -= OnFlippedGround;

        if (AnimManager != null)
		{
			AnimManager.AnimationCompletedEvent -= OnAnimationComplete;
		}

        if(VideoManager != null)
		{
			VideoManager.VideoFinishedEvent -= OnVideoComplete;
		}
	}
	
	private void OnAnimationComplete(string animName)
	{
		Debug.Log("ValmevexARVideoSegmentSequencer.OnAnimationComplete: " + animName);
		
		// Intro is tested first, so if both names are equal the outro branch is never reached.
		if(animName == AnimationName_Intro)
		{
			StartVideo();
		}
		else if(animName == AnimationName_Outro)
		{
			RaiseSequenceFinishedEvent();
		}
	}
    
    private void OnVideoComplete()
    {
        // The video path of every run ends here, so each call reaches Exit and raises the finished
        // event.
        ARVideoMaterial.color = Color.clear;
        SkipRenderer.enabled = false;
        isActive = false;
        if (VideoManager != null)
        {
            VideoManager.PauseRequest();
        }
        Exit();
    }
	#region MonoSequencer implementation	
	/// <summary>
	/// Left empty on purpose; the video starts from OnFlippedGround, which the manager triggers
	/// after calling this.
	/// </summary>
	public override void StartSequence ()
	{
	}
	
	private void OnFlippedGround()
	{
        // Only hides AdditionalContent; the value passed is not read.
        ResetSequence(0);

        RaiseSequenceStartedEvent();

        if (AdditionalContent != null)
        {
            AdditionalContent.SetActive(true);
        }

        SkipRenderer.enabled = true;

        StartVideo();

		// Made visible only after the play request has been issued.
		ARVideoMaterial.color = Color.white;
	}
	
	public override void ResetSequence (float toLerpVal)
	{
		if(AdditionalContent != null)
		{
			AdditionalContent.SetActive(false);
		}
	}
	
	public override void StopSequence ()
	{
        SkipRenderer.enabled = false;
		if(AdditionalContent != null)
		{
			AdditionalContent.SetActive(false);
		}
		isActive = false;
	}
	#endregion

	
	private void StartAnimationIntro()
	{
		Debug.LogWarning("ValmevexARVideoSegmentSequencer.StartAnimationIntro()");
		
		// Without an AnimManager the completion handler is called directly, so the intro still
		// leads to StartVideo and the outro to the finished event.
		if(AnimManager != null)
		{
			AnimManager.PlayAnimation(AnimationName_Intro);
		}
		else
		{
			OnAnimationComplete(AnimationName_Intro);
		}
	}
	
	private void StartAnimationOutro()
	{
		Debug.LogWarning("ValmevexARVideoSegmentSequencer.StartAnimationOutro()");
		
		if(AnimManager != null)
		{
			AnimManager.PlayAnimation(AnimationName_Outro);
		}
		else
		{
			OnAnimationComplete(AnimationName_Outro);
		}
	}

    public bool isActive;

    public Camera ARCamera;
    public Renderer SkipRenderer;

    private void StartVideo()
	{
        SoundManager.PlayClip("Dissolve3");
		// The dissolve sound plays even when there is nothing to play.
		if(VideoManager != null && !string.IsNullOrEmpty(VideoName))
		{
            isActive = true;
            SkipRenderer.enabled = true;
            VideoManager.VideoName = VideoName;
			VideoManager.PlayRequest();
		}
        else
        {
            OnVideoComplete();
        }
	}
	
	private void ShowSplash()
	{
        Exit();
	}
	private void Exit()
	{
		// Raised before the sound plays and the splash flag clears.
		RaiseSequenceFinishedEvent();
        SoundManager.PlayClip("Button3");
		Debug.LogWarning("ValmevexARVideoSegmentSequencer.Exit()");
		shouldDisplaySplash = false;
	}
}
