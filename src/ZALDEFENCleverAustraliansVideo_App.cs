/*
 * Streams a server-listed video into a playback controller and manages its buffering display and
 * playback. Create runs once per activation: it finds the record matching identifierForAppVideo
 * and starts a download through EEDownloadCache. Update polls the resulting cache entry each
 * frame. While downloading, it shows a percentage and hides the video and controls. Once done, it
 * loads the file, shows the video and controls, and moves into a play phase that keeps asking the
 * controller to play or resume.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZALDEFENCleverAustraliansVideo_App : TECARGame 
{
    public UIVideoPlaybackController videoAssetController;

    public Renderer BufferImage;
    public TextMesh BufferPercentage;

    public string identifierForAppVideo;

    /// <summary>
    /// Set by Create only when a matching record is found; while null, the loading branch in Update
    /// does nothing and the buffer display stays as it is.
    /// </summary>
    private EEDownloadCache.EECacheEntry cacheEntry;

    private bool videoAnimationStarted;
    private bool videoAnimationSufficientlyCompleted;
    private bool videoCloseAnimationStarted;
    private float currentVideoAnimationNormalizedTime;


    public Renderer Controls;
    private bool videoLoaded = false;
    private bool videoReadyToPlay = false;

    /// <summary>
    /// Guards Create so the download starts once per activation; End clears it so the next Create
    /// fetches again.
    /// </summary>
    private bool inited = false;
   void Awake() {
        Controls.enabled = false;
    }
    override public void Start() 
    {
        base.Start();

        Create();

        Controls.enabled = false;
    }
    void OnEnable() {
        Resume();
    }

    void OnDisable() {
        Pause();
    }

    void CheckInputControls() {
        Raycaster.Raycast(Input.mousePosition, Camera.main);
        GameObject control = Raycaster.GetRaycastObject();

        if (control != null) {
            // Matches the hit object's name exactly and case-sensitively; any other name, or no
            // hit at all, is ignored.
            switch (control.transform.name) {
                case "Play":
                    videoAssetController.ResumeVideo();
                break;
                case "Pause":
                    videoAssetController.PauseVideo();
                break;
                case "Skip":
                    videoAssetController.IncrementPlaybackPosition(10, false);
                break;
            }
        }
    }

    void Update() 
    {
        if ((!videoAnimationStarted || videoAnimationSufficientlyCompleted) && !videoCloseAnimationStarted)
        {
            currentVideoAnimationNormalizedTime = 0.0f;
        }

        if (!videoLoaded) {
            if (cacheEntry != null) {
                // Finished download: load the cached file and switch from the buffer display to
                // the video and controls. If the controller does not yet report VideoLoaded,
                // videoLoaded stays false and this branch runs again next frame.
                if (cacheEntry.done) {
                    if (videoAssetController != null) {
                        videoAssetController.LoadVideo(cacheEntry.filepath);
                    }
                    videoLoaded = videoAssetController.VideoLoaded;

                    videoReadyToPlay = true;
                    Controls.enabled = true;

                    videoAssetController.renderer.enabled = true;

                    BufferPercentage.text = "";
                    BufferImage.enabled = false;
                } else if (cacheEntry.downloading) {
                    // The fraction is scaled by 100 and formatted with no decimals, so 0.42
                    // displays as 42%.
                    BufferPercentage.text = ((cacheEntry.GetPercentage() * 100).ToString("f0")) + "%";
                    Controls.enabled = false;

                    videoAssetController.renderer.enabled = false;
                    BufferImage.enabled = true;
                }
            }
        }
        else if (videoReadyToPlay) {
            // Play phase: retries AttemptToPlay every frame until the controller reports the video
            // started.
            if (!videoAssetController.VidStarted) {
                Debug.Log("Attempting to Play Setup");
                Controls.enabled = true;
                videoAssetController.AttemptToPlay(false, false);
            } else if (!videoAssetController.VidFinished) {
                // Between start and finish, any media state other than playing or paused triggers
                // a resume, unless a close animation has begun.
                if (!videoCloseAnimationStarted && videoAssetController.CurrentMediaState != VideoPlayerHelper.MediaState.PLAYING &&
                    videoAssetController.CurrentMediaState != VideoPlayerHelper.MediaState.PAUSED && videoAssetController != null) 
                {
                    Debug.Log("Started Resuming");
                    Controls.enabled = true;
                    videoAssetController.ResumeVideo();
                }
            }
        }
    }

    public override void Create() 
    {
        base.Create();
        if (!inited) 
        {
            inited = true;
            if (videoAssetController != null) {
                videoAssetController.ResetVideo();
            }
            ZALDEFENVideo vid = FindVideoFromList(identifierForAppVideo);
            if (vid != null) {
                // The cache entry is returned at once; its done and downloading flags are then
                // polled in Update.
                cacheEntry = EEDownloadCache.DownloadUrl(vid.video_url, "mp4");
                Debug.Log("ModelURL: " + vid.video_url);
                Debug.Log("CacheEntryFilepath: " + cacheEntry.filepath);

                Debug.LogError("SERVER VIDEO FOUND : " +vid.video_url + "CACHE | " + cacheEntry.filepath);
            } else {
                Debug.LogError("Could not find video");
            }
        }
    }

    override public void End() 
    {
        base.End();
        inited = false;
        if (videoAssetController != null) {
            videoAssetController.PauseVideo();
        }
    }
    override public void Pause() 
    {
        base.Pause();
        if (videoAssetController != null) {
            videoAssetController.PauseVideo();
        }
    }
    override public void Resume() 
    {
        base.Resume();
        if (videoAssetController.VidStarted && videoAssetController != null)
        {
            videoAssetController.ResumeVideo();
        }
    }
    public ZALDEFENVideo FindVideoFromList(string vidID) 
    {
        // Linear search over all records; returns the first exact identifier match, or null when
        // none matches.
        List<ZALDEFENVideo> videos = EEDBRecord<ZALDEFENVideo>.All("");

        foreach (ZALDEFENVideo vid in videos) {
            if (vid.identifier == vidID) {
                return vid;
            }
        }

        return null;
    }
}
