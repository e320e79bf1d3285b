using UnityEngine;
using DORTANEX.Debugging;

/// <summary>
/// DORTANEX video playback behaviour. Custom-written version of Qualcomm's VideoPlaybackPehaviour class.
/// </summary>
public class EEVideoPlaybackBehaviour : MonoBehaviour 
{
	#region PUBLIC_MEMBERS
	public string m_path;
	#endregion
	
	#region PRIVATE_MEMBERS
	// The helper for handling videos
	private VideoPlayerHelper mVideoPlayer = null;
	
	// Use this bool to track whether we have to initialize the video player
	// This could have happened f.e. when the app is sent to the background
	// and later on restored
	private bool mIsInited = false;
	
	// Use this bool to track whether we have to prepare the video after
	// initializing the player.
	private bool mIsPrepared = false;
	
	// The video texture
	private Texture2D mVideoTexture = null;
	
	// The keyframe will be shown in case we can't use the native video player
	// on a particular platform
	[SerializeField] [HideInInspector]
	private Texture mKeyframeTexture = null;
	
	// The seek position. This non-negative parameter is used if a video playback 
	// session is resumed (e.g. after being paused). If >= 0 then after the video
	// has been loaded, the player will seek to the desired position and will
	// start / resume playback.
	private float mSeekPosition = 0.0f;
	
	// Record playback on texture
	private VideoPlayerHelper.MediaType mMediaType = VideoPlayerHelper.MediaType.ON_TEXTURE_FULLSCREEN;
	
	// Current media state and visibility
	private VideoPlayerHelper.MediaState mCurrentState = VideoPlayerHelper.MediaState.NOT_READY;
	
	// Whether the video can be rendered on a texture
	bool isPlayableOnTexture = false;
	#endregion
	
	
	#region PROPERTIES
	public VideoPlayerHelper VideoPlayer{
		get{
			return this.mVideoPlayer;
		}
	}
	
	public VideoPlayerHelper.MediaState CurrentState{
		get {
			return this.mCurrentState;
		}
	}
	
	public VideoPlayerHelper.MediaType MediaType{
		get {
			return this.mMediaType;
		}
		set{
			this.mMediaType = value;
		}
	}
	
	public Texture KeyframeTexture{
		get {
			return this.mKeyframeTexture;
		}
		set {
			this.mKeyframeTexture = value;
		}
	}
	#endregion

    void Start()
    {
        Debug.Log("EEVideoPlaybackBehaviour.Start(). m_path: " + m_path);
		if (m_path == null || m_path.Length == 0)
        {
            Debug.Log("Please set a video url in the Inspector");
            this.enabled = false;
        }
        
        // Create a new player instance and define
        // the file that will be played
        this.mVideoPlayer = new VideoPlayerHelper();
		this.mVideoPlayer.SetFilename(m_path);
		
        // Before we do anything, we need to display the
        // proper video frame or a keyframe, so we need
        // to assign the state to NOT_READY
        HandleStateChange(VideoPlayerHelper.MediaState.NOT_READY);
        this.mCurrentState = VideoPlayerHelper.MediaState.NOT_READY;

        this.transform.localScale = new Vector3(-1 * Mathf.Abs(this.transform.localScale.x ), this.transform.localScale.y, this.transform.localScale.z);
	}

    void Update()
    {
        if (this.mIsInited == false)
        {
			if(this.mVideoPlayer.Init() == false)
			{
				Debug.Log("Could not initialize video player");
				this.HandleStateChange(VideoPlayerHelper.MediaState.ERROR);
				this.enabled = false;
				return;
			}
			
			// Loads the video texture with the native video size of the file
	    	this.InitVideoTexture();
	
	        // This loads the actual file (which was defined in Start())
	        if(this.mVideoPlayer.Load(m_path, this.mMediaType, false, 0) == false)
	        {
				Debug.Log("Could not load video '" + m_path + "' for media type " + this.mMediaType);
	            this.HandleStateChange(VideoPlayerHelper.MediaState.ERROR);
	            this.enabled = false;
	            return;
	        }
	        
	        // Defer marking video as inited until here, so that if Init fails, it'll
            // retry on the next frame
            this.mIsInited = true;
        }
        else if (this.mIsPrepared == false)
        {
            // if content is not ready, we check to see if the suer
            // has already tapped the screen to make the video visible
            VideoPlayerHelper.MediaState state = this.mVideoPlayer.GetStatus();
			if(state == VideoPlayerHelper.MediaState.ERROR)
            {
                Debug.Log("Could not load video '" + this.m_path + "' for media type " + this.mMediaType);
                this.HandleStateChange(VideoPlayerHelper.MediaState.ERROR);
                this.enabled = false;
                return;
            }
            else if (state < VideoPlayerHelper.MediaState.NOT_READY)
            {
                // in order to get the content to play, we must put in a call to getStatus(),
                // when we reach the content status READY, then the media is ready for displaying
                // lets determine if the content is playable on texture
                this.isPlayableOnTexture = this.mVideoPlayer.IsPlayableOnTexture();
			
                if (this.isPlayableOnTexture == true)
                {
                    // Pass the video texture ID to the player
					int textureID   = this.mVideoTexture.GetNativeTextureID();
					this.mVideoPlayer.SetVideoTextureID(textureID);
					
					int videoWidth  = this.mVideoPlayer.GetVideoWidth();
					int videoHeight = this.mVideoPlayer.GetVideoHeight();
					
					if(videoWidth > 0 && videoHeight > 0)
					{
						float ar        = (float)videoHeight / videoWidth;
						this.transform.localScale = new Vector3(-0.1f, 0.10f, 0.1f * ar);
					}
					
                    // before setting the custom texture, we check if a seek
                    // operation is pending.  This only occurs if we previously has
                    // been put into the background, i.e. the activity went into
                    // pause.  When coming back to the foreground then, by default
                    // we DONT play, we present the last video frame
					if(this.mSeekPosition > 0.0f)
					{
                        this.mVideoPlayer.SeekTo(this.mSeekPosition);
					}
                }
				else
				{
                    // No, it is NOT playable on texture
					state = this.mVideoPlayer.GetStatus();
                    this.HandleStateChange(state);
                    this.mCurrentState = state;
                    
                }
				
                this.mIsPrepared = true;
            }
            // else it will display the keyframe image until ready
        }
        else
        {
            if (this.isPlayableOnTexture == true)
            {
                // if the multithreading renderring option is used it may be the case that Unity tries to update the
                // media texture even though there is no new video frame use this method to update media if there is a
                // new frame available. This method handles the case where the decoding and update of media is handled by Android
                VideoPlayerHelper.MediaState newState = this.mVideoPlayer.UpdateVideoData();
				
				// Check if there is a new state
				if(newState != this.mCurrentState)
				{
					// New State
					this.HandleStateChange(newState);
					this.mCurrentState = newState;
				}
            }
            else
            {
                // if player is not playing on texture, we need to check for the state changes and make the transition 
                // seamlessly as well as manage playback state.

                VideoPlayerHelper.MediaState state = this.mVideoPlayer.GetStatus();
                if (state != this.mCurrentState)
                {
                    // New State
                    this.HandleStateChange(state);
                    this.mCurrentState = state;
                }
            }
        }
    }

    /// <summary>
    /// This function is called when the application was sent to the background and
    /// nows reactivated. See here:
    /// http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.OnApplicationPause.html
    /// for more details. We are overriding this function here to store the current state
    /// of the video and only fetch a new frame, i.e. display a keyframe.
    /// </summary>
	void OnApplicationPause(bool pause)
    {
		Debug.Log("EEVideoPlaybackBehaviour.OnApplicationPause");
        if (pause == true)
        {
			this.mVideoPlayer.OnPause();
			
            // Video was playing, we keep the position
            this.mSeekPosition = this.mVideoPlayer.GetCurrentPosition();

            // Deinit the video player
			this.mVideoPlayer.Deinit();
            
			// Also defer reinit for next Update()
	        this.mIsInited = false;
			this.mIsPrepared = false;
            
            // Make black or the current keyframe visible
			this.HandleStateChange(VideoPlayerHelper.MediaState.NOT_READY);
			this.mCurrentState = VideoPlayerHelper.MediaState.NOT_READY;
        }
    }
    
    void OnDestroy()
    {
		Debug.Log("EEVideoPlaybackBehaviour.OnDestroy()");
        // unload the video file
		if(this.mVideoPlayer != null)
		{
            this.mVideoPlayer.Deinit();
		}
		if(this.mVideoTexture != null)
		{
			Destroy(this.mVideoTexture);
		}
    }
    
	public VideoPlayerHelper.MediaState GetState()
    {
		return this.mCurrentState;
    }
    
    public Texture2D GetVideoTexture()
    {
        return this.mVideoTexture;
    }
    
    
    public bool Play(bool fullscreen, float time)
    {
		bool res = mVideoPlayer.Play(fullscreen, time);
		Debug.LogWarning(m_path + " Video was played successfully: " + res);
		
        return res;
    }
    
    public void Pause()
    {
		this.mVideoPlayer.Pause();
    }
    
    
    #region PRIVATE_METHODS
    private void InitVideoTexture()
    {
        // Create a new texture in RGB already. Since the video refresh
        // textures are YUV, we usually should do this inside the refresh
        // call. However, working with YUV textures requires passing the
        // texture IDs in a special order, so we simply define an RGB texture
        // here and let the video player handle the rest for us. Also, to be
        // compatible with hardware rendering, we need to restrict the texture
        // size to be power of 2 << 16, so we here simply set the texture to 
        // width and height of 0 to be unset and let the player define
        // the exact bounds
        if (this.mVideoTexture != null)
        {
            Destroy(this.mVideoTexture);
        }
        this.mVideoTexture = new Texture2D(0, 0, TextureFormat.RGB565, false);

        this.mVideoTexture.filterMode = FilterMode.Bilinear;
        this.mVideoTexture.wrapMode   = TextureWrapMode.Clamp;
    }


    private void HandleStateChange(VideoPlayerHelper.MediaState newState)
    {
        if (newState == VideoPlayerHelper.MediaState.PLAYING
            || newState == VideoPlayerHelper.MediaState.PAUSED) 
        {
            // Any content? Some information about the video file should be available now
            
            // Show the video texture
	        this.renderer.material.mainTexture = this.mVideoTexture;
	        this.renderer.material.mainTextureScale = Vector2.one;
        }
        else if (this.mKeyframeTexture != null)
        {
            // Update display properties for key frame (this will be correct
            // after it is loaded on the first Update() call)
	        this.renderer.material.mainTexture = this.mKeyframeTexture;
	        this.renderer.material.mainTextureScale = new Vector2(1, -1);
        }

		// We need to know if the AR went full screen
		if(newState == VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN)
		{
			//we changed frames, now we have to pause AR
			
			//just made fullscreen from half screen, make AR not draw
			QCARBehaviour qc = (QCARBehaviour) FindObjectOfType(typeof(QCARBehaviour));
			qc.enabled = false;
		}
		else if(this.mCurrentState == VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN)
		{
			//just went from fullscreen to half screen, reenable AR
			QCARBehaviour qc = (QCARBehaviour) FindObjectOfType(typeof(QCARBehaviour));
			qc.enabled = true;
		}
    }
    #endregion
}
