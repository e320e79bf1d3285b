using UnityEngine;

public class NewsVideoManager_Fullscreen : VideoSequenceInterface
{
	private bool shouldPlayVideo = false;
	private bool videoPlaying = false;
	
	private bool pluginVideoInited = false;
	
	public bool ShouldShowControls = true;
	
	void Update()
	{
		//Hack
		if (Input.GetKeyDown(KeyCode.K)) OnPluginVideoComplete();
		
		if (shouldPlayVideo && !videoPlaying && !pluginVideoInited) {
			StartVideo();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	void init()
	{
		Debug.Log("NewsVideoManager_Fullscreen.init()");
	}// void init()
	
	
	void OnEnable()
	{
		Debug.Log("NewsVideoManager_Fullscreen.OnEnable()");
		
		registerListeners();
		
		shouldPlayVideo = false;
		videoPlaying = false;
	}// public void OnEnable()
	
	void OnDisable()
	{
		Debug.Log("NewsVideoManager_Fullscreen.OnDisable()");
		
		unregisterListeners();
		
		CompleteVideo();
	}// public void OnDisable()
	
	void OnDestroy()
	{
		Debug.Log("NewsVideoManager_Fullscreen.OnDestroy()");
		CompleteVideo();
	}



	void registerListeners()
	{
	}// private void registerListeners()
	
	void unregisterListeners()
	{
	}// private void unregisterListeners()
	
	
	
	
	
	void OnPluginVideoComplete()
	{
		Debug.Log("NewsVideoManager_Fullscreen.OnPluginVideoComplete()");
		
		CompleteVideo();
		RaiseVideoFinishedEvent();
	}// void OnPluginVideoComplete()
	
	
	
	
	
	
	
	public override void PlayRequest()
	{
		Debug.Log("NewsVideoManager_Fullscreen.PlayRequest()");
		
		shouldPlayVideo = true;
	}// public void PlayRequest()
	
	public override bool IsPlaying()
	{
		return videoPlaying;
	}// public bool IsPlaying()
	
	public override float CurrentProgress()
	{
		return 0;
	}// public float CurrentProgress()
	
	public override void PauseRequest()
	{
		//Disallow program from accidentally stopping the video before it's supposed to
	}
	
	public void CompleteVideo()
	{
		Debug.Log("NewsVideoManager_Fullscreen.CompleteVideo()");
		
		pluginVideoInited = false;
		shouldPlayVideo = false;
		videoPlaying = false;
		
		Video_FullScreenBinding.DestroyVideo();
	}// public void CompleteVideo()
	
	void StartVideo()
	{
		Debug.Log("NewsVideoManager_Fullscreen.StartVideo()");
		
		shouldPlayVideo = false;
		pluginVideoInited = true;
		videoPlaying = true;
		
		Video_FullScreenBinding.Init(VideoName, ShouldShowControls, DORTANEX.Helper.TransformHelper.GetFullHierachyName(transform), "OnPluginVideoComplete", false, true);
		
		RaiseVideoStartedEvent();
	}// void StartVideo()
	
}
