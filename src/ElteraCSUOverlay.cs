/*
 * Tints and draws an overlay texture on each GUI pass. The colour eases toward FadeInColor while
 * no video plays and toward FadeOutColor while one does. Update polls the shared video flag from
 * ElteraCSUTrackableEventHandler, flips the fade direction when the two disagree, and recomputes
 * guiColor from the time since the last flip; OnGUI only applies that colour.
 */
using UnityEngine;
using DORTANEX.Helper;
using DI_GUI;

/// <summary>
/// Class that fades a GUI overlay in while no video is playing and out while one is.
/// </summary>
public class ElteraCSUOverlay : MonoBehaviour
{
    /// <summary>
    /// The combo things of overlay image
    /// </summary>
    public AlignmentTextureCombo OverlayCombo;

    /// <summary>
    /// The duration in seconds that the overlay should fade in for.
    /// </summary>
    public float FadeInDuration;

    /// <summary>
    /// The duration in seconds that the overlay should take to fade out.
    /// </summary>
    public float FadeOutDuration;

    /// <summary>
    /// The color of the overlay graphic when it is faded in.
    /// </summary>
    public Color FadeInColor;

    /// <summary>
    /// The color of the overlay graphic when it is faded out.
    /// </summary>
    public Color FadeOutColor;

    /// <summary>
    /// True if the graphic is currently fading in, false if it is fading out.
    /// </summary>
    private bool currentlyFadingIn = true;

    /// <summary>
    /// The moment when the graphic switched fade states.
    /// </summary>
    private float switchTime;

    /// <summary>
    /// The GUI Color.
    /// </summary>
    private Color guiColor;

    // Use to display GUI
    void OnGUI()
    {
        // set global colour
        GUI.color = guiColor;

        // GUI.color was set just before this call, so the tint applies to this draw.
        OverlayCombo.DrawTexture();
    }

    // Game Loop Update
    void Update()
    {
        // fade in while no video is playing, fade out while one is
        if (currentlyFadingIn == ElteraCSUTrackableEventHandler.GetVideoPlaying())
        {
            // currentlyFadingIn being equal to the video flag means the fade is running the wrong
            // way for the current state, for example fading in while a video plays.
            SwitchFadeDirection(!currentlyFadingIn);
        }

        // Each direction uses its own duration. Example: a lerpValue of 0.25 while fading out
        // gives a weight of 0.75, a colour three quarters of the way from FadeOutColor to
        // FadeInColor.
        float lerpDuration = currentlyFadingIn ? FadeInDuration : FadeOutDuration;

        // Get value based upon time passed
        float lerpValue = FloatHelper.GetLerpValueFromStartTime(lerpDuration, switchTime, true);

        // Swith the lerp value around if it is fading out so that it goes from 1 to 0.
        float fadeInWeight = currentlyFadingIn ? lerpValue : 1.0f - lerpValue;

        // Lerp the values using the weight
        guiColor = Color.Lerp(FadeOutColor, FadeInColor, fadeInWeight);
    }

    // Start
    void Start()
    {
        currentlyFadingIn = true;
        // Uses realtimeSinceStartup, so fades are unaffected by Time.timeScale.
        switchTime = Time.realtimeSinceStartup;
    }

    // On Enable
    void OnEnable()
    {

    }

    /// <summary>
    /// Switches the fade direction of the image.
    /// </summary>
    private void SwitchFadeDirection(bool toFadeIn)
    {
        // Resetting switchTime only on a real change restarts the new fade's timing from now.
        if (currentlyFadingIn != toFadeIn)
        {
            currentlyFadingIn = toFadeIn;
            switchTime = Time.realtimeSinceStartup;
        }
    }
}
