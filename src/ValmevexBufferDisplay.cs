/*
 * Shows DownloadManager's progress as a whole-number percentage on TextMeshPercentage each frame.
 * Once progress reaches 1.0 it switches off its own GameObject, so Unity stops calling Update
 * until something reactivates it.
 */
using UnityEngine;

public class ValmevexBufferDisplay : MonoBehaviour 
{	
	  
	public ValmevexARVideoDownloadManager DownloadManager;
	
	public Transform ForegroundTransform;
	public Vector3 AffectScale;
	private Vector3 FinalScale;	
	public TextMesh TextMeshPercentage;	
	
	void Start () 
	{		
		if (ForegroundTransform != null)
        {
			FinalScale = ForegroundTransform.localScale;			
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(DownloadManager != null)
		{
			if(ForegroundTransform != null)
			{
				// CurrentDownloadProgress is a fraction from 0 to 1. For example, 0.456 becomes
				// 45.6, and "f0" rounds it to "46%".
				TextMeshPercentage.text = (DownloadManager.CurrentDownloadProgress * 100).ToString("f0") + "%";		
			}
		}
		bool pShouldDeactivateBufferDisplay = true;
		float percentDownloaded = (DownloadManager != null) ? DownloadManager.CurrentDownloadProgress : 0f;
		
		if(percentDownloaded >= 1.0f)
		{
			pShouldDeactivateBufferDisplay = true;
		}
		else
		{
			pShouldDeactivateBufferDisplay = false;
		}
		
		
		if(pShouldDeactivateBufferDisplay)
		{
			gameObject.SetActive(false);
		}
	}
	
}
