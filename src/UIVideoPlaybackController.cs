using UnityEngine;

public class UIVideoPlaybackController : MonoBehaviour
{   
	#region MEMBER_VARIABLES
	public GameObject videoPlayerPrefab;        //  video playback component to loae
	
	//  our video player
	private EEVideoPlaybackBehaviour videoPlayer;       
	
	//  Material that will have the texture overwritten to display video
	public Material[] videoMaterials;		 		
	
	//  Default texture if video has not loaded yet
	public Texture2D defaultVideoTex;
	
	private Texture2D lastKnownVideoTexture;
	
	//  Path of the currently loaded video
	private string currentVideoPath;
	
	//  Is a video loaded?
	private bool videoLoaded;
	
	/// Has starting the playback succeeded previously?
	private bool vidStarted;
	
	//  Flip settings used by the last material setup
	private bool lastSetupFlippedX;
	private bool lastSetupFlippedY;
	#endregion
	
	#region PROPERTIES
	/// The current video path
	public string CurrentVideoPath {
		get {
			return currentVideoPath;
		}
	}
	
	/// Is a video loaded?
	public bool VideoLoaded {
		get {
			return videoLoaded;
		}
	}
	
	/// Is playback started?
	public bool VidStarted {
		get {
			return vidStarted;
		}
	}
	
	/// <summary>
	/// Has the current video reached its end?
	/// </summary>
	public bool VidFinished {
		get {
			
			if(!vidStarted)
			{
				return false;
			}
			
			if(videoPlayer == null)
			{
				return false;
			}
		
			if(videoPlayer.GetState() == VideoPlayerHelper.MediaState.REACHED_END)
			{
				return true;
			}
			
			return false;
		}
		
	}
	
	/// <summary>
	/// Check the current playback position
	/// </summary>
	/// <value>
	/// The current playback position.
	/// </value>
	public float CurrentPlaybackPosition {
		
		get {
			if(videoPlayer == null)
			{
				return 0.0f;
			}
			else if(VidFinished)
			{
				return 0.0f;
			}
			else if(VidStarted)
			{
				return videoPlayer.VideoPlayer.GetCurrentPosition();
			}
			
			return 0.0f;
		}
	}
	
	/// <summary>
	/// Check the relative playback position (for fine control)
	/// </summary>
	/// <value>
	/// The current relative playback position.
	/// </value>
	public float CurrentRelativePlaybackPosition {
		
		get {
			return GetRelativePosition( CurrentPlaybackPosition );
		}
	}
	
	/// <summary>
	/// Check video length
	/// </summary>
	public float VideoLength {
		
		get {
			
			if(videoPlayer == null)
			{
				return 0.0f;
			}
			
			if(CurrentMediaState == VideoPlayerHelper.MediaState.NOT_READY)
			{
				return 0.0f;
			}
			else if(CurrentMediaState == VideoPlayerHelper.MediaState.ERROR)
			{
				return 0.0f;
			}
			
			return videoPlayer.VideoPlayer.GetLength();
		}
	}

	/// <summary>
	/// Get the current state of the  video experience.
	/// </summary>
	public VideoPlayerHelper.MediaState CurrentMediaState {
		
		get {

			if(videoPlayer != null)
			{
				return videoPlayer.GetState();
			}

			return VideoPlayerHelper.MediaState.NOT_READY;
		
		}

	}
	
	/// <summary>
	/// Is the video playing?
	/// </summary>
	private bool VideoPlaying {
		
		get {
			
			if(videoPlayer == null)
			{
				return false;
			}
			
			if(videoPlayer.GetState() == VideoPlayerHelper.MediaState.PLAYING || 
				videoPlayer.GetState() == VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN)
			{
				return true;
			}
			
			return false;
		}
		
	}
	#endregion 

    void Update()
    {
    	if(Application.isEditor)
    	{
    		return;
    	}
    	
		if(VideoPlaying)
		{
			if (lastKnownVideoTexture != videoPlayer.GetVideoTexture()) 
			{
				Debug.Log(@"UIVideoPlaybackController.lastKnownVideoTexture != videoPlayer.GetVideoTexture(). attempting to set again");
				SetupVideoMaterials(lastSetupFlippedX, lastSetupFlippedY);
			}
		}
    }
    #region UNITY_METHODS
    void Start () 
    {
    	Init();
    }
    
    void OnEnable()
    {
    	RegisterListeners();
    }
    
    void OnDisable()
    {
    	UnregisterListeners();
    }
    #endregion
    
    #region VIDEO_METHODS
    /// <summary>
    /// Load a video.
    /// </summary>
    public void LoadVideo(string withPath) 
	{
		Debug.Log("UIVideoPlaybackController: LoadVideo: " + withPath);
		
		//  clean up
		if(videoPlayer != null)
		{
			Destroy(videoPlayer.gameObject);
		}
		
		//  create new video player
		if(videoPlayerPrefab != null)
		{
			GameObject inst = Instantiate(videoPlayerPrefab) as GameObject;
			inst.transform.parent = this.transform;
			
			videoPlayer = inst.GetComponent<EEVideoPlaybackBehaviour>();
		}
		
		//  attempt to load
		if(videoPlayer != null)
		{
			videoPlayer.m_path = withPath;

			currentVideoPath = withPath;
			videoLoaded = true;
		}
	}
	
	/// <summary>
	/// Get the video texture
	/// </summary>
	public Texture2D GetVideoTexture()
	{	
		if(Application.isEditor)
		{
			return defaultVideoTex;
		}
		else if(videoPlayer != null)
		{
			return videoPlayer.GetVideoTexture();	
		}
		return null;
	}
	
	/// <summary>
	/// Attempt to play the video, showing it on the materials with the given flips.
	/// </summary>
	public bool AttemptToPlay(bool flipHorizontally = false, bool flipVertically = false) 
	{
		Debug.Log("UIVideoPlaybackController.AttemptToPlay");
		
		SetupVideoMaterials(flipHorizontally, flipVertically);
		
		Debug.Log("UIVideoPlaybackController.AttemptToPlay.B");
		
		if(Application.isEditor)
		{
			vidStarted = videoLoaded;
			return vidStarted;
		}
		
		Debug.Log("UIVideoPlaybackController.AttemptToPlay.C");
		
		if(videoPlayer != null)
		{
			vidStarted = videoPlayer.Play(false, 0f);
			
			return vidStarted;
		}
		
		Debug.Log("UIVideoPlaybackController.AttemptToPlay.Fin");
		return false;
	}

	/// <summary>
	/// Resume a paused video
	/// </summary>
	public void ResumeVideo() 
	{
		if(Application.isEditor)
		{
			return;
		}
		
		//  if video is started, unpause
		if(vidStarted && videoPlayer != null)
		{
			VideoPlayerHelper.MediaState state = videoPlayer.GetState();

			//  If the video is over, start at beginning again
			if( state == VideoPlayerHelper.MediaState.NOT_READY )
			{
				videoPlayer.Play(false, 0f);
			}
			else if( state == VideoPlayerHelper.MediaState.REACHED_END )
			{
				//  restart the video if its finished...
				videoPlayer.Play(false, 0f);
			}
			else
			{
				//  Resume at last position
				videoPlayer.Play(false, videoPlayer.VideoPlayer.GetCurrentPosition() );
			}
		}
	}
	
	/// <summary>
	/// Sets the playback position
	/// </summary>
	/// <param name="toPosition">To position.</param>
	/// <param name="relative">If set to <c>true</c> relative.</param>
	public bool SetPlaybackPosition(float toPosition, bool relative = false)
	{
		if(vidStarted && videoPlayer != null)
		{
			float currentVideoLength = VideoLength;
			
			if(relative)
			{
				toPosition *= currentVideoLength;
			}
			
			toPosition = Mathf.Clamp(toPosition, 0.0f, currentVideoLength);
			
			return videoPlayer.VideoPlayer.SeekTo(toPosition);
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Increments the playback position by amount.
	/// </summary>
	/// <returns>The <see cref="System.Boolean"/>.</returns>
	/// <param name="byAmount">By amount.</param>
	/// <param name="relative">If set to <c>true</c> relative.</param>
	public bool IncrementPlaybackPosition(float byAmount, bool relative = false)
	{
		if(byAmount == 0.0f)
		{
			return false;
		}
		
		float currentTrackedTime = relative ? GetRelativePosition( CurrentPlaybackPosition ) : CurrentPlaybackPosition;
		
		return SetPlaybackPosition(currentTrackedTime + byAmount, relative);
	}

	/// <summary>
	/// Pause the video playback
	/// </summary>
	public void PauseVideo() 
	{
		if(vidStarted && videoPlayer != null)
		{
			videoPlayer.Pause();
		}
	}
	
	/// <summary>
	/// Reset video to beginning
	/// </summary>
	public void ResetVideo() 
	{
		videoLoaded = false;
		vidStarted = false; 
		
		for (int i = 0; i < videoMaterials.Length; i++) 
		{
			if(videoMaterials[i] != null)
			{
				videoMaterials[i].mainTexture = defaultVideoTex;
			}
		}
	}
	
	/// <summary>
	/// Get the relative position from a given position (0.0 - 1.0f)
	/// </summary>
	/// <returns>The relative position.</returns>
	/// <param name="currentPosition">Current position.</param>
	private float GetRelativePosition(float currentPosition)
	{
		return(DORTANEX.Helper.FloatHelper.GetLerpValue(VideoLength, currentPosition, true));
	}
	#endregion
	
	#region PRIVATE_METHODS
	/// <summary>
	/// Assign the video texture to the materials, optionally flipped.
	/// </summary>
	private void SetupVideoMaterials(bool flipHorizontally, bool flipVertically) 
	{
		
		Debug.Log("UIVideoPlaybackController.SetupVideoMaterials: fx:" + flipHorizontally + " fy: " + flipVertically);
		
		Debug.Log("UIVideoPlaybackController.SetupVideoMaterials: " + (videoMaterials != null ));
		
		Texture2D tex = GetVideoTexture();
		lastKnownVideoTexture = tex;

		for (int i = 0; i < videoMaterials.Length; i++) 
		{
			if(videoMaterials[i] != null)
			{
				videoMaterials[i].mainTexture = tex;
				
				Vector2 scale  = Vector2.one;
				Vector2 offset = Vector2.zero;
				
				if(flipVertically)
				{
					scale.y  = -1f;
					offset.y = 1f;
				}
				
				if(flipHorizontally)
				{
					scale.x  = -1f;
					offset.x = 1f;
				}
				
				videoMaterials[i].mainTextureScale  = scale;
				videoMaterials[i].mainTextureOffset = offset;
			}
		}
		
		lastSetupFlippedX = flipHorizontally;
		lastSetupFlippedY = flipVertically;
	}
	
	/// <summary>
	/// Initialise settings.
	/// </summary>
	private void Init ()
	{
		
	}
	
	/// <summary>
	/// Register event listeners.
	/// </summary>
	private void RegisterListeners ()
	{
		
	}
	
	/// <summary>
	/// Unregister event listeners.
	/// </summary>
	private void UnregisterListeners ()
	{
		
	}
	#endregion
}
