// Stand-in for the Vuforia video playback sample's VideoPlayerHelper and its native player (a device, not
// rebuilt): states, position and length advance with the player's real time; a file's length is a player
// setting (Lengths, else DefaultLength). Playing prints "movie played" as the engine's movies do.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class VideoPlayerHelper
{
	// As the sample orders them: the ready states come before NOT_READY.
	public enum MediaState { REACHED_END, PAUSED, STOPPED, PLAYING, PLAYING_FULLSCREEN, READY, NOT_READY, ERROR }
	public enum MediaType { ON_TEXTURE, FULLSCREEN, ON_TEXTURE_FULLSCREEN }

	/// <summary>Player setting: each file's length in seconds, by the name it is loaded under.</summary>
	public static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();
	public static float DefaultLength = 10f;

	string filename;
	MediaState state = MediaState.NOT_READY;
	float position, length, startedAt;

	public void SetFilename(string name) { filename = name; }
	public bool Init() { return true; }
	public bool Deinit() { state = MediaState.NOT_READY; return true; }

	public bool Load(string name, MediaType type, bool playOnTextureImmediately, float seekPosition)
	{
		filename = name;
		if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name) && !File.Exists(name)) { state = MediaState.ERROR; return true; }
		length = Lengths.TryGetValue(name, out float l) ? l : DefaultLength;
		position = seekPosition;
		state = MediaState.READY;
		if (playOnTextureImmediately) Play(false, seekPosition);
		return true;
	}

	public MediaState GetStatus()
	{
		if (state == MediaState.PLAYING)
		{
			position = Mathf.Min(length, position + Time.realtimeSinceStartup - startedAt);
			startedAt = Time.realtimeSinceStartup;
			if (position >= length) state = MediaState.REACHED_END;
		}
		return state;
	}
	public MediaState UpdateVideoData() { return GetStatus(); }

	public bool IsPlayableOnTexture() { return true; }
	public void SetVideoTextureID(int id) { }
	public int GetVideoWidth() { return state < MediaState.NOT_READY ? 640 : -1; }
	public int GetVideoHeight() { return state < MediaState.NOT_READY ? 360 : -1; }
	public float GetLength() { return state < MediaState.NOT_READY ? length : 0f; }
	public float GetCurrentPosition() { GetStatus(); return position; }

	public bool Play(bool fullScreen, float seekPosition)
	{
		if (state >= MediaState.NOT_READY) return false;
		if (seekPosition >= 0) position = Mathf.Min(seekPosition, length);
		if (state == MediaState.REACHED_END) position = 0;
		startedAt = Time.realtimeSinceStartup;
		state = MediaState.PLAYING;
		Host.Print("movie played: " + filename + " (on texture, from " + position.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " s)");
		return true;
	}
	public bool Pause() { GetStatus(); if (state != MediaState.PLAYING) return false; state = MediaState.PAUSED; return true; }
	public bool Stop() { state = MediaState.STOPPED; position = 0; return true; }
	public bool SeekTo(float seconds)
	{
		if (state >= MediaState.NOT_READY) return false;
		GetStatus();
		position = Mathf.Clamp(seconds, 0, length);
		startedAt = Time.realtimeSinceStartup;
		if (state == MediaState.REACHED_END) state = MediaState.PAUSED;
		return true;
	}
	public void OnPause() { Pause(); }
}
