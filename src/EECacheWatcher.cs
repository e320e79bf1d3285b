using UnityEngine;
using System.Collections.Generic;

#region documentation
/*
 * Class EECacheWatcher - To watch downlaodings and do smart things
 * Use this over EECacheManager to load objects that uses downloaded objects,
 * because this object will deregister itself when the gameobject is destroyed.
 *
 * Inherit from this and override the methods to change the behaviour of your
 * Cache watchers.
 */
#endregion

public abstract class EECacheWatcher : MonoBehaviour
{
    protected EEDownloaderBase WatchedDownloader;

    #region DownloadCallbacks
    public abstract void OnDownloadComplete(object downloadedObject, string url, Dictionary<string, string> responseHeaders);

    public abstract void OnDownloadFailed(string msg, string url);

    #endregion

    #region SelfHandlingDestruction

    public virtual void Init(EEDownloaderBase downloaderToWatch)
    {
        WatchedDownloader = downloaderToWatch;
        RegisterListeners();
    }

    public virtual void OnDestroy()
    {
        UnregisterListeners();
    }

    #endregion

    private void RegisterListeners()
    {
        UnregisterListeners();

        if(WatchedDownloader != null)
        {
            WatchedDownloader.OnDownloadCompleteEvent += OnDownloadComplete;
            WatchedDownloader.OnDownloadFailedEvent += OnDownloadFailed;
        }
    }

    private void UnregisterListeners()
    {
        if(WatchedDownloader != null)
        {
            WatchedDownloader.OnDownloadCompleteEvent -= OnDownloadComplete;
            WatchedDownloader.OnDownloadFailedEvent -= OnDownloadFailed;
        }
    }
}
