/*
 * Bundles a capture rectangle, a save flag, a texture name and the before/after callbacks for a
 * ScreenshotTaker capture. The constructor replaces a zero-area rectangle with the full screen.
 */
using System;
using DORTANEX.Helper;
using UnityEngine;

[Serializable]
public class ScreenShotTakerInformation
{
    public Rect CaptureRect;
    public bool ShouldSave;
    public string TextureName;
    public ScreenshotTaker.ScreenshotAboutToBeTakenDelegate PreCallback;
    public ScreenshotTaker.ScreenshotTakenDelegate PostCallback;

    public ScreenShotTakerInformation(Rect ssCaptureRect = new Rect(), bool ssShouldSave = false, string ssTextureName = "",
        ScreenshotTaker.ScreenshotAboutToBeTakenDelegate ssPreCallback = null,
        ScreenshotTaker.ScreenshotTakenDelegate ssPostCallback = null)
    {
        CaptureRect = ssCaptureRect;
        ShouldSave = ssShouldSave;
        TextureName = ssTextureName;
        PreCallback = ssPreCallback;
        PostCallback = ssPostCallback;

        // The default Rect() has zero area and becomes the whole screen. A negative area, such as
        // width -100 and height 50, is not zero and is kept.
        if (CaptureRect.width*CaptureRect.height == 0)
        {
            CaptureRect = new Rect(0, 0, Screen.width, Screen.height);
        }
    }
}
