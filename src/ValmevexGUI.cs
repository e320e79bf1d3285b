/*
 * A MonoBehaviour that draws OverlayCombo through OnGUI whenever MarkerContent is assigned but not
 * active in the hierarchy.
 */
using UnityEngine;

public class ValmevexGUI : MonoBehaviour 
{
	public GameObject MarkerContent;
	public ValmevexARVideoDownloadManager DownloadManager;

// Super simple overlay
	public DI_GUI.AlignmentTextureCombo OverlayCombo;
	public DI_GUI.AlignmentTextureCombo DownloadingCombo;

// Frame Combo for downloading
	public DI_GUI.Alignment FrameAlignment;
	public DI_GUI.Alignment ProgressAlignment;
	public Texture2D FrameTex;
	public Texture2D ProgressTex;

	void OnGUI()
	{
		// A null MarkerContent draws nothing. Checking activeInHierarchy means the overlay also
		// shows while an inactive parent hides the content.
		if( MarkerContent != null && !MarkerContent.activeInHierarchy )
		{
			OverlayCombo.DrawTexture();
		}
	}
}
