using System.Runtime.InteropServices;
using UnityEngine;

public class Video_FullScreenBinding
{
	#if UNITY_IPHONE && !UNITY_EDITOR
	
	[DllImport ("__Internal")]
	private static extern void InitVideo_Fullscreen (string path, bool showControls, string eventReciever, string eventHandlerName, int aspectType, bool attachEvent);

	[DllImport ("__Internal")]
	private static extern void InitVideo_FullscreenWithRect (string path, bool showControls, string eventReciever, string eventHandlerName, int aspectType, bool attachEvent, float rectX, float rectY, float rectW, float rectH);

	[DllImport ("__Internal")]
	private static extern void DestroyVideo_Fullscreen ();
	
	#endif

	public static void Init(string path, bool showControls, string eventReciever, string eventHandlerName, FullScreenMovieScalingMode scaleType, bool attachEvent = true)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			#if UNITY_IPHONE && !UNITY_EDITOR

			InitVideo_Fullscreen(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode_To_Int(scaleType), attachEvent);

			#endif
		}
		else
		{
			InitAndroidPlayer(path, showControls, eventReciever, eventHandlerName, scaleType, attachEvent);
		}
	}
	
	public static void Init(string path, bool showControls, string eventReciever, string eventHandlerName, FullScreenMovieScalingMode scaleType, bool attachEvent, Rect inRect)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			#if UNITY_IPHONE && !UNITY_EDITOR
			InitVideo_FullscreenWithRect(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode_To_Int(scaleType), attachEvent, inRect.x, inRect.y, inRect.width, inRect.height);
			#endif
		}
		else
		{
			InitAndroidPlayer(path, showControls, eventReciever, eventHandlerName, scaleType, attachEvent);
		}
	}

	public static void DestroyVideo()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			#if UNITY_IPHONE && !UNITY_EDITOR
			
			DestroyVideo_Fullscreen();
			
			#endif	
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	private static void InitAndroidPlayer(string path, bool showControls, string eventReciever, string eventHandlerName, FullScreenMovieScalingMode scaleType, bool attachEvent = true)
	{
		GameObject _reciever = attachEvent ? GameObject.Find(eventReciever) : null;


		TimedMessagePerformer _fallbackVideoTimer = DORTANEX.Helper.GameObjectHelper.CreateGameObjectWithComponentReturnComponent<TimedMessagePerformer>("VideoCoroutine");

		Debug.LogWarning("InitAndroidPlayer: " + (_reciever != null) + ". " + (_fallbackVideoTimer != null));

		_fallbackVideoTimer.CoroutineRequest(0.5f, 0, true, _reciever, eventHandlerName, null, "finish", "fail");

		EEStandardVideoPlayer.PlayFullScreenVideo(path, Color.clear, showControls ? FullScreenMovieControlMode.Full : FullScreenMovieControlMode.Hidden, scaleType);
	}
	
	private static int FullScreenMovieScalingMode_To_Int(FullScreenMovieScalingMode origVal)
	{
		switch(origVal)
		{
			case FullScreenMovieScalingMode.None:
				return 0;
				
			case FullScreenMovieScalingMode.AspectFit:
				return 1;
				
			case FullScreenMovieScalingMode.AspectFill:
				return 2;
				
			case FullScreenMovieScalingMode.Fill:
				return 3;
				
			default:
				return 0;
				
		}
	}
	
	//------------------------------------------------------------------------
	// These are Obsolete but are kept for backwards compatabilty. Migrate usages to the above and IsPortrait can be handled with the FullScreenMovieScalingMode selection
	
	[System.Obsolete]
	public static void Init(string path, bool showControls, string eventReciever, string eventHandlerName, bool isPortrait, bool attachEvent = true)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Init(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode.AspectFit, attachEvent);
		}
		else
		{
			InitAndroidPlayer(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode.AspectFit, attachEvent);
		}
	}
	
	[System.Obsolete]
	public static void Init(string path, bool showControls, string eventReciever, string eventHandlerName, bool isPortrait, bool attachEvent, Rect inRect)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Init(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode.AspectFit, attachEvent, inRect);
		}
		else
		{
			InitAndroidPlayer(path, showControls, eventReciever, eventHandlerName, FullScreenMovieScalingMode.AspectFit, attachEvent);
		}
	}
}
