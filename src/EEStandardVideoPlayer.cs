/*
 * Static overloads that fill in defaults one step at a time: a black background, full controls and
 * aspect-fit scaling. The last overload hands everything to Handheld.PlayFullScreenMovie, Unity's
 * full-screen movie player for handheld platforms.
 */
using UnityEngine;

public class EEStandardVideoPlayer
{
public EEStandardVideoPlayer()
{
}

	public static void PlayFullScreenVideo(string path)
	{
		PlayFullScreenVideo(path, Color.black);
	}

	public static void PlayFullScreenVideo(string path, Color bgColor)
	{
		PlayFullScreenVideo(path, bgColor, FullScreenMovieControlMode.Full);
	}

	public static void PlayFullScreenVideo(string path, Color bgColor, FullScreenMovieControlMode controlMode)
	{
		PlayFullScreenVideo(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
	}

	public static void PlayFullScreenVideo(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
	{
		Handheld.PlayFullScreenMovie(path, bgColor, controlMode, scalingMode);
	}
}
