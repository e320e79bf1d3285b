/*
 * Plays a video through a UIVideoPlaybackController using a per-frame state machine. While
 * playback is requested, Update loads the video, retries play until it starts, raises the started
 * event once and raises the finished event once when playback ends. It also replays if asked and
 * resumes playback that is not in the PLAYING state. PlayRequest and ResumeRequest set the request
 * flags and clear the once-only event flags; PauseRequest clears the request and pauses.
 */
using UnityEngine;
using System;

public class NewsVideoManager_Vuforia : VideoSequenceInterface
{
	public UIVideoPlaybackController VideoInterface;
	public bool FlipVidX = false;
	public bool FlipVidY = false;
	public bool PlayAutomatically = false;
	
	private bool shouldPlayVideo;
	private bool shouldReplayVideo;
	
	private bool videoStartedEventRaised;
	private bool videoFinishedEventRaised;

	void Update()
	{
		//Hack
		if (Input.GetKeyDown(KeyCode.K) && !videoFinishedEventRaised) {
			videoFinishedEventRaised = true;
			OnPluginVideoComplete();
		}
		
		if (VideoInterface != null)
		{
			if (shouldPlayVideo) {
				// LoadVideo is called again each frame until the controller reports the video as
				// loaded.
				if (!VideoInterface.VideoLoaded) {
					VideoInterface.LoadVideo(VideoName);
				}
				else if (!VideoInterface.VidStarted) {
					VideoInterface.AttemptToPlay(FlipVidX, FlipVidY);
				}
				else {
					if (!videoStartedEventRaised) {
						videoStartedEventRaised = true;
						RaiseVideoStartedEvent();
					}
						
					if (VideoInterface.VidFinished) {
						if (!videoFinishedEventRaised) {
							videoFinishedEventRaised = true;
							RaiseVideoFinishedEvent();
						}
						
						// Only ResumeRequest on a finished video asks for a replay. A failed
						// attempt is retried next frame, and success clears the finished flag so
						// the event can fire again.
						if (shouldReplayVideo) {
							if (VideoInterface.AttemptToPlay(FlipVidX, FlipVidY)) {
								shouldReplayVideo = false;
								videoFinishedEventRaised = false;
							}
						}
					}
					else if (VideoInterface.CurrentMediaState != VideoPlayerHelper.MediaState.PLAYING) {
						VideoInterface.ResumeVideo();
					}
				}
			}
		}
	}// void Update()
	
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	void OnEnable()
	{
		registerListeners();
		
		//if shouldPlay (was midway through playing a video) and there is a video to resume the video
		if (shouldPlayVideo && VideoInterface != null && !VideoInterface.VidFinished) {
			ResumeRequest();
		}
	}// public void OnEnable()
	
	void OnDisable()
	{
		unregisterListeners();
		
		if (VideoInterface != null) {
			VideoInterface.PauseVideo();
		}
	}// public void OnDisable()
	
	void OnDestroy()
	{
		Debug.Log("NewsVideoManager_Vuforia.OnDestroy()");
		CompleteVideo();
	}


	void init()
	{
		Debug.Log("NewsVideoManager_Vuforia.init()");
		if (VideoInterface != null)
			VideoInterface.ResetVideo();

		if (PlayAutomatically)
			PlayRequest();
	}// void init()
	
	

	void registerListeners()
	{
	}// private void registerListeners()
	
	void unregisterListeners()
	{
	}// private void unregisterListeners()
	
	
	void OnApplicationPause(Boolean pause)
	{
		Debug.Log("NewsVideoManager_Vuforia.OnApplicationPause: "+pause);
		if (pause && VideoInterface != null) {
			// Clearing the request for a finished video keeps Update from acting on it after the
			// app returns.
			if (VideoInterface.VidFinished || videoFinishedEventRaised) {
				shouldPlayVideo = false;
			}
		}
	}// void OnApplicationPause(Boolean pause)
	
	void OnPluginVideoComplete()
	{
		Debug.Log("NewsVideoManager_Vuforia.OnPluginVideoComplete()");
		CompleteVideo();
		RaiseVideoFinishedEvent();
	}// void OnPluginVideoComplete()
	
	
	
	public override void PlayRequest()
	{
		// The controller is reset only when a different video path is loaded. Otherwise playback
		// continues from its current state.
		if (VideoInterface != null && VideoInterface.CurrentVideoPath != VideoName) {
			VideoInterface.ResetVideo();
		}
		ResumeRequest();
	}// public void PlayRequest()
	
	public override bool IsPlaying()
	{
		// True from start to finish, even while paused, since the media state is not checked.
		return VideoInterface != null && VideoInterface.VidStarted && !VideoInterface.VidFinished;
	}// public bool IsPlaying()
	
	public override float CurrentProgress()
	{
		if (VideoInterface != null) return VideoInterface.CurrentRelativePlaybackPosition;
		return 0;
	}// public float CurrentProgress()
	
	public void ResumeRequest()
	{
		if (VideoInterface != null) {
			if (VideoInterface.VidFinished) {
				shouldPlayVideo = true;
				shouldReplayVideo = true;
			}
			else {
				shouldPlayVideo = true;
			}
			
			videoStartedEventRaised = false;
			videoFinishedEventRaised = false;
		}
	}// public void ResumeRequest()
	
	public override void PauseRequest()
	{
		shouldPlayVideo = false;
		
		if (VideoInterface != null) {
			VideoInterface.PauseVideo();
		}
	}// public override void PauseRequest()
	
	public void CompleteVideo()
	{
		Debug.Log("NewsVideoManager_Vuforia.CompleteVideo(): "+VideoName, this);
	}// public void CompleteVideo()
	
	
	public void SkipToPosition(float toPosition, bool relative = false)
	{
		if (VideoInterface != null)
			VideoInterface.SetPlaybackPosition(toPosition, relative);
	}// public void SkipToPosition(float toPosition)
	
	public void IncrementPosition(float byAmount, bool relative = false){
		Debug.Log("IncrementPosition: "+byAmount +". "+relative+". "+(VideoInterface != null));
		
		if (VideoInterface != null)
			VideoInterface.IncrementPlaybackPosition(byAmount, relative);
	}// public void IncrementPosition()
}
