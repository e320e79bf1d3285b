/*
 * Captures rectangles of the rendered camera image into textures, optionally saves them as PNG
 * files and reports each result through callbacks. CaptureRenderedFrame queues a request, and the
 * next OnRenderImage on this camera drains the queue. For each request it reads pixels into a new
 * texture and hands it to a coroutine. That coroutine applies the texture, saves it when asked,
 * then calls the post callback with the texture and the saved path or null.
 */
using DORTANEX.Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*  
 * 	This class provides an interface for saving screenshots from mobile devices.  It abstracts away the details of the file management 
 * 	into the ScreenshotTakenDelegate, and allows for associated callbacks.
 * 	These callbacks give you processed data, but also allow for extension of this class's primary interface (CaptureRenderedFrame).
 * 
 */

[RequireComponent(typeof(Camera))]
public class ScreenshotTaker : MonoBehaviour
{
	#region Delegated Methods
	/*
	 * ScreenshotAboutToBeTakenDelegate method used for any interactions that need to occur before the screens capture occurs.
	 */
	public delegate void ScreenshotAboutToBeTakenDelegate();
	
	/*
	 * ScreenshotTakenDelegate method gets information related to the captured screenshot for any other purpose, such as posting on Facebook, etc.
	 */
	public delegate void ScreenshotTakenDelegate(Texture2D takenScreenshot, string savedFilepath);
	#endregion
	
	#region Structs/Classes
	public enum BaseLocaleToSave
	{
		 Documents,
		 TempCache
	}
	#endregion
	
	#region Public Members
	/*
	 * BaseLocation where to save the shot to, documents or temp, this becomes the baseline for all further files 
	 * and keeps things relatively consistant and easy to move.
	 */
	public BaseLocaleToSave baseLocation = BaseLocaleToSave.Documents;
	
	/// <summary>
	/// When false, the camera stays off between captures: CaptureRenderedFrame enables it and
	/// OnRenderImage turns it off again at the end of the frame.
	/// </summary>
	public bool cameraAlwaysEnabled = true;
	
	public string SavedTexturesFolder = "SavedTextures/";
	#endregion
	#region Private Members
	//List of conditions for capturing a frame.
	private List<ScreenShotTakerInformation> captureList = new List<ScreenShotTakerInformation>();
	#endregion
	/// <summary>
	/// Unrecognised values fall back to the documents path; SavedTexturesFolder is appended
	/// directly to the base path.
	/// </summary>
	private string SaveDirectory
	{
		get
		{
			switch(baseLocation)
			{
			case BaseLocaleToSave.Documents:
				return FilePathHelper.DocumentsPath + SavedTexturesFolder;
			
			case BaseLocaleToSave.TempCache:
				return FilePathHelper.TempCachePath +  SavedTexturesFolder;
				
			default:
				return FilePathHelper.DocumentsPath +  SavedTexturesFolder;
			}
		}
	}
	#region MonoBehaviour Callbacks
	
	private void Update ()
	{
	}
	
	private void Start()
	{
		this.init();
	}
	
	private void OnEnable()
	{
		this.registerListeners();
	}
	
	private void OnDisable()
	{
		this.unregisterListeners();
	}
	#endregion
	
	#region Private Interface
	private void init()
	{
		
	}
	
	private void registerListeners()
	{
	
	}
	
	private void unregisterListeners()
	{
		
	}
	
	private static void HandleScreenshotAboutToBeTakenCallback(ScreenshotAboutToBeTakenDelegate cb)
	{
		if( cb != null )
		{
			cb();
		}
	}
	
	private static void HandleScreenshotTakenCallback(ScreenshotTakenDelegate cb, Texture2D capturedScreenshot, string filePath)
	{
		if( cb != null )
		{
			cb( capturedScreenshot, filePath);
		}
	}
	#endregion
	#region MonoBehaviour
	
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{						
		// Every queued request is served within this one frame, in order, and then removed; a null
		// entry is skipped but still removed.
		while(captureList.Count != 0)
		{
			ScreenShotTakerInformation info = captureList[0];
			if( info != null )
			{
				HandleScreenshotAboutToBeTakenCallback(info.PreCallback);
				
				// The pre callback runs before the read. ReadPixels copies from the currently
				// active render target, and the rect's width and height are truncated to whole
				// pixels for the texture size.
				Texture2D tex = new Texture2D( (int)info.CaptureRect.width, (int)info.CaptureRect.height, TextureFormat.RGB24, false );
				tex.name = info.TextureName;
				tex.ReadPixels(info.CaptureRect, 0, 0, false);
				
				StartCoroutine(PostScreenReadLogic(info, tex));			
			}
			
			captureList.RemoveAt(0);
		}
		
		
		// When the camera is not always enabled, nothing is blitted to destination and the camera
		// is switched off after the frame. Otherwise the source image passes through unchanged.
		if(!cameraAlwaysEnabled)
		{
			StartCoroutine(SwitchCameraEnabledStateAtEndOfFrame(false));
		}
		else
		{
			Graphics.Blit(source, destination);
		}
		
	}
	#endregion
	#region Public Interface
	
	public void CaptureRenderedFrame(ScreenShotTakerInformation withInfo)
	{
		if( withInfo != null )
		{
			captureList.Add(  withInfo );
			
			if(!cameraAlwaysEnabled)
			{
				// Enabling the camera makes Unity render it and call OnRenderImage, where the
				// queued request is served.
				this.camera.enabled = true;
			}
		}
	}
	#endregion
	
	#region Coroutine Interface
	IEnumerator PostScreenReadLogic(ScreenShotTakerInformation info, Texture2D tex)
	{				
		// Apply uploads the read pixels to the texture once the frame has finished.
		yield return new WaitForEndOfFrame();
		if(tex != null)
		{
			tex.Apply();
		}
		
		yield return new WaitForEndOfFrame();
		if(info != null)
		{
			string savedFilePath = null;
			if(info.ShouldSave)
			{
				yield return new WaitForEndOfFrame();
				string fileName = tex.name;
				if(string.IsNullOrEmpty(fileName))
				{
					// An unnamed texture is named from the seconds since startup, for example
					// screenshot_12.5.png.
					fileName = "screenshot_" + Time.realtimeSinceStartup;
				}
				
				// On failure the path is reset to null, so the post callback receives null
				// whenever no file was written.
				if(FileSaver.SaveFile(tex.EncodeToPNG(), SaveDirectory, fileName + ".png", out savedFilePath, true) == false)
				{
					savedFilePath = null;	
				}
			}
			
			HandleScreenshotTakenCallback(info.PostCallback, tex, savedFilePath);
		}
	}
	
	IEnumerator PerformCallbackAtEndOfFrame(ScreenshotTakenDelegate cb, Texture2D tex, string filePath)
	{
		yield return new WaitForEndOfFrame();
		HandleScreenshotTakenCallback(cb, tex, filePath);

	}
	
	IEnumerator SwitchCameraEnabledStateAtEndOfFrame(bool toState)
	{
		yield return new WaitForEndOfFrame();
		this.camera.enabled = toState;
	}
	#endregion
}
