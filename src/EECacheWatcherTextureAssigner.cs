/*
 * Loads downloaded image bytes into a list of textures once a watched downloader completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class EECacheWatcherTextureAssigner : EECacheWatcher
{
    public List<Texture2D> TexturesToAssign;

    #region override

    public override void OnDownloadComplete(object downloadedObject, string url, Dictionary<string, string> responseHeaders)
    {
        // Only an object whose exact type is WWW is handled; any other result leaves the textures
        // unchanged.
        if(downloadedObject.GetType() == typeof(WWW))
        {
            WWW www = (WWW)downloadedObject;

            if (TexturesToAssign != null)
            {
                foreach (Texture2D tex in TexturesToAssign)
                {
                    if(tex != null)
                    {
                        // The same downloaded bytes are loaded into every non-null texture in the
                        // list.
                        tex.LoadImage(www.bytes);
                    }
                }
            }
        }
    }

    public override void OnDownloadFailed(string msg, string url)
    {
    }

    #endregion

    /// <summary>
    /// Can be called repeatedly to collect several textures without duplicates; base.Init then
    /// re-registers the listeners on the given downloader.
    /// </summary>
    public void Init(EEDownloaderBase downloaderToWatch, Texture2D texToAffect)
    {
        if(TexturesToAssign == null)
            TexturesToAssign = new List<Texture2D>();

        if (texToAffect != null && !TexturesToAssign.Contains(texToAffect))
            TexturesToAssign.Add(texToAffect);

        base.Init(downloaderToWatch);
    }
}
