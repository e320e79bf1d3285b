using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// This class is a Bridge on iOS between native code and Unity C# script
/// All of the functions in here have their corresponding call
/// on the native side (VideoBinding.mm)
/// </summary>
public class IOSBinding {
	
#if UNITY_IPHONE
	
	// Below is the C interface to call native code
	
	// The real native second screen video is split to 2 part:
	// The Texture init and FullScreenStream init
	// The purpose of this organization is because iOS only support
	// 1 MPMoviePlayerController, so when full screen is playing, the texture stream need
	// use a different method. And secondly is when fullscreenplayer finish its party, the texture stream
	// need property pick up in anywhere.

	[DllImport ("__Internal")]
	private static extern void Init3dVideoTexture(string path, int textureId, 
	                                       string eventReciever, string eventHanlderName);
	[DllImport ("__Internal")]
	private static extern void Destory3dVideo();
	[DllImport ("__Internal")]
	private static extern void Play3dVideo();
	[DllImport ("__Internal")]
	private static extern void Pause3dVideo();
	[DllImport ("__Internal")]
	private static extern void Restart3dVideo();
	
	[DllImport ("__Internal")]
	private static extern void InitFullScreenVideo(string path, 
	                                      string eventReciever, string eventHanlderName, bool isPortrait, bool attchEvent);
	
	[DllImport ("__Internal")]
	private static extern void InitFullScreenVideo2(string path, 
	                                             string eventReciever, string eventHanlderName, bool isPortrait, bool attchEvent,
	                                             float rectX, float rectY, float rectW, float rectH);
	
	[DllImport ("__Internal")]
	private static extern void DestoryFullScreenVideo();

	[DllImport ("__Internal")]
	private static extern void StartMotionUpdates();
	[DllImport ("__Internal")]
	private static extern void StopMotionUpdates();
	[DllImport ("__Internal")]
	private static extern void GetGyroQuaternion(float[] quaternion);

	[DllImport ("__Internal")]
	private static extern void StartSpinner();
	[DllImport ("__Internal")]
	private static extern void StopSpinner();
	// Above are C interface

	
	public static Texture2D init3dVideoTexture(string video, int width, int height,
			MonoBehaviour eventReciever, string eventHanlderName) 
	{
		return init3dVideoTexture(video, width, height, eventReciever.name, eventHanlderName);
	}
	
	public static Texture2D init3dVideoTexture(string video, int width, int height, 
			string eventReciever, string eventHanlderName)
	{
		Texture2D _ret = new Texture2D(width, height, TextureFormat.BGRA32, false);

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Here we need pass in TextureId to iOS side,
			// So the C++ code can directly use OpenGL functions to modify the texture buffer,
			// This would be more efficient than create a new one on C++ and then copy to
			// OpenGL TextureId stuffs.
			Init3dVideoTexture(video
		                      , _ret.GetNativeTextureID()
		                      , eventReciever
		                      , eventHanlderName
		                      );
		}
		return _ret;
	}

	public static void destory3dVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Destory3dVideo();
		}
	}
	
	public static void play3dVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Play3dVideo();	
		}
	
	}
	
	public static void pause3dVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Pause3dVideo();
		}
	}
	
	public static void restart3dVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Restart3dVideo();
		}
	}
	
	public static void initFullScreenVideo(string path,
	                                       string eventReciever, string eventHanlderName, bool isPortrait, bool attchEvent = true)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InitFullScreenVideo(path, eventReciever, eventHanlderName, isPortrait, attchEvent);
		}
	}
	
	public static void initFullScreenVideo(string path,
	                                       string eventReciever, string eventHanlderName, bool isPortrait, bool attchEvent,
	                                       float rectX, float rectY, float rectW, float rectH)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InitFullScreenVideo2(path, eventReciever, eventHanlderName, isPortrait, attchEvent, 
			                     rectX, rectY, rectW, rectH);
		}
	}
	
	public static void destoryFullScreenVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DestoryFullScreenVideo();
		}
	}

	public static void startMotionUpdates()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StartMotionUpdates();
		}
	}
	public static void stopMotionUpdates()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StopMotionUpdates();
		}
	}
	
	public static Quaternion getGyroQuaternion()
	{
		float[] q = new float[4];
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GetGyroQuaternion(q);
			return new Quaternion(q[0], q[1], q[2], q[3]);
		}
		return Quaternion.identity;
	}

	public static void startSpinner()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StartSpinner();
		}
	}
	
	public static void stopSpinner()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StopSpinner();
		}
	}
#endif
}
