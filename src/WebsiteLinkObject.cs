/*
 * Tapping runs the base action, then opens URLToOpen through Application.OpenURL.
 */
using UnityEngine;

public class WebsiteLinkObject : TappableObject
{
    public string URLToOpen;

    public override void Perform()
    {
        base.Perform();
        Application.OpenURL(URLToOpen);
    }
}
