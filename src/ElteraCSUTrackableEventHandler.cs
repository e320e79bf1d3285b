/*
 * Reacts to one marker's tracking changes. When the marker is detected or tracked and no video is
 * playing, it first looks in the content database for a ElteraCSU URL record named after the
 * marker and opens it. Failing that, it looks for a matching video record and plays it full
 * screen, raising static events at each outcome. Attached content is shown when the marker is
 * found and hidden when it is lost. VideoPlaying is static, so one playing video blocks every
 * marker; ElteraCSUOverlay reads it through GetVideoPlaying, and OnVideoFinished clears it.
 */
using System;
using System.Collections.Generic;

using QCAR;
using UnityEngine;

using DGS.CMS.DM;
using DORTANEX.Helper;

/// <summary>
/// Class to handle tracking events on the given QCAR Trackable object.
/// </summary>
public class ElteraCSUTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    /// <summary>
    /// The trackable behaviour to check for.
    /// </summary>
    public TrackableBehaviour mTrackableBehaviour;

    /// <summary>
    /// The content attached to the the marker to follow.
    /// </summary>
    public GameObject[] Content;

    /// <summary>
    /// True if a video is playing.
    /// </summary>
    private static bool VideoPlaying;

    /// <summary>
    /// Event to send when the marker is found, including the name of the marker.
    /// </summary>
    public static Action<string> OnTrackingFoundEx;

    /// <summary>
    /// Event to send when the marker is lost, including the name of the marker.
    /// </summary>
    public static Action<string> OnTrackingLostEx;

    /// <summary>
    /// Sends an event that a marker was found and this will now attempt to use the marker to do something ie display a video
    /// </summary>
    public static Action<string> WillAttemptToUseMarker;

    /// <summary>
    /// Sends an event that a vid should have been lauched with the url.
    /// </summary>
    public static Action<string> VidLaunched;

    /// <summary>
    /// Sends an event that a URL was launched with the url.
    /// </summary>
    public static Action<string> UrlLaunched;

    /// <summary>
    /// Sends an event from an attempt to use a marker failed. Tells us that no marker action was found.
    /// </summary>
    public static Action<string> FailedToUseMarker;

    // Initial Set-up
    void Start()
    {
        // Registration needs a TrackableBehaviour on this same object; without one, the found and
        // lost handlers return at once.
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        // Hides the content until the marker is first seen.
        OnTrackingLost();
    }

    // Is called when the tracjable state changes
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Any other status counts as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    // Called when tracking has been found
    private void OnTrackingFound()
    {
        if (mTrackableBehaviour == null)
        {
            return;
        }

        // While a video plays, finding a marker still shows its content and raises
        // OnTrackingFoundEx but triggers no URL or video.
        bool shouldCheckURLvid = !VideoPlaying;
        if (shouldCheckURLvid)
        {
            // Listener
            if (WillAttemptToUseMarker != null)
            {
                WillAttemptToUseMarker.Invoke(mTrackableBehaviour.TrackableName);
            }

            // Attempt to trigger the URL first
            bool markerUsed = TriggerURL();

            // Attempt to trigger the video if no url was triggered
            if (!markerUsed)
            {
                markerUsed = TriggerVideo();
            }

            // Trigger confirmation mechanism of no video url was launched
            if (!markerUsed)
            {
                if (FailedToUseMarker != null)
                {
                    FailedToUseMarker.Invoke(mTrackableBehaviour.TrackableName);
                }
            }
        }

        // Turn on the content attached to the marker
        TurnContentToState(Content, true);

        if (OnTrackingFoundEx != null)
        {
            OnTrackingFoundEx.Invoke(mTrackableBehaviour.TrackableName);
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }

    // Called when tracking is lost
    private void OnTrackingLost()
    {
        if (mTrackableBehaviour == null)
        {
            return;
        }

        // Listener
        if (OnTrackingLostEx != null)
        {
            OnTrackingLostEx.Invoke(mTrackableBehaviour.TrackableName);
        }

        TurnContentToState(Content, false);

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    // Game Loop Update
    void Update()
    {
        // Keys A and B call the lost and found handlers directly, without the tracker.
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnTrackingLost();
        }
        else if(Input.GetKeyDown(KeyCode.B))
        {
            OnTrackingFound();
        }
    }

    /// <summary>
    /// Turns the content attached to this marker to its active state - depending on which tracking state we are in.
    /// </summary>
    private static void TurnContentToState(GameObject[] contentToAffect, bool toState)
    {
        if (contentToAffect != null)
        {
            for (int i = 0; i < contentToAffect.Length; i++)
            {
                GameObject gameObj = contentToAffect[i];
                if (gameObj != null)
                {
                    gameObj.SetActive(toState);
                }
            }
        }
    }

    /// <summary>
    /// Attempts to get video url from database and triggers the video from that url.
    /// </summary>
    private bool TriggerVideo()
    {
        // if video is playing, don't bother trying to trigger another
        if(VideoPlaying)
        {
            return false;
        }

        // Scans every video row. The first matching row with a non-empty video_url wins, and rows
        // with an empty URL are skipped so that a later duplicate can still match.
        List<ZALDEFENVideo> videos = EEDBRecord<ZALDEFENVideo>.All(string.Empty);
        Debug.Log("TriggerVideo: " + mTrackableBehaviour.TrackableName);
        foreach (ZALDEFENVideo video in videos)
        {
           Debug.Log("LookingUp: " + video.category + " | " + video.identifier + " | ");
            if (video.category == "ElteraCSU" && video.identifier == mTrackableBehaviour.TrackableName)
            {
                string urlToUse = video.video_url;
                if (string.IsNullOrEmpty(urlToUse))
                {
                    continue;
                }

                Debug.Log("Attempting to play video at: " + urlToUse);
                if (VidLaunched != null)
                {
                    VidLaunched.Invoke(urlToUse);
                }

                // Passes this object's full hierarchy name and the method name OnVideoFinished
                // along with the URL; OnVideoFinished clears the flag and destroys the video.
                Video_FullScreenBinding.Init(urlToUse, true, TransformHelper.GetFullHierachyName(transform), "OnVideoFinished", false, true);
                // Set after launch, so the overlay fades out and other markers stop triggering.
                VideoPlaying = true;
                return true;
                // If we've triggered a video, we can stop.
            }
        }

        return false;
    }

    /// <summary>
    /// Attempts to get a url from database and open it in the default website application for this device.
    /// </summary>
    private bool TriggerURL()
    {
        // Grab the URLs from the Database
        List<URLRecord> urls = EEDBRecord<URLRecord>.All(string.Empty);
        // Uses the same matching as TriggerVideo but on URLRecord rows. OnTrackingFound tries this
        // first, so a marker that has both records only opens its URL.
        Debug.Log("TriggerURL: " + mTrackableBehaviour.TrackableName);
        foreach (URLRecord urlRecord in urls)
        {
            Debug.Log("LookingUp: " + urlRecord.category + " | " + urlRecord.identifier + " | ");
            if (urlRecord.category == "ElteraCSU" && urlRecord.identifier == mTrackableBehaviour.TrackableName)
            {
                string urlToUse = urlRecord.url;
                if (string.IsNullOrEmpty(urlToUse))
                {
                    continue;
                }

                // Attempt to play the Url
                if (UrlLaunched != null)
                {
                    UrlLaunched.Invoke(urlToUse);
                }

                // Opens the URL with the device's default handler and leaves VideoPlaying
                // unchanged, so another marker can trigger straight away.
                Application.OpenURL(urlToUse);
                return true; // If we've opened a URL, we can stop.
            }
        }

        return false;
    }

    private void OnVideoFinished(string message = "")
    {
        Debug.Log("ElteraCSUTrackableEventHandler.OnVideoFinished");
        // Clearing the flag lets the next found marker trigger content again and fades the overlay
        // back in.
        VideoPlaying = false;
        Video_FullScreenBinding.DestroyVideo();
    }

    /// <summary>
    /// Returns true if a video is playing
    /// </summary>
    public static bool GetVideoPlaying()
    {
        return VideoPlaying;
    }
}
