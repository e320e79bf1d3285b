// Stand-in for the VideoPlayerHelper of Vuforia's video playback sample (the native player that draws a
// video file onto a texture): the file must exist; Play prints "video played: FILE" (a play while playing only seeks), and a played video
// reaches its end after VideoLength seconds of game time. No decoding and no drawing.
using System.IO;
using UnityEngine;

public class VideoPlayerHelper
{
	public enum MediaState { REACHED_END, PAUSED, STOPPED, PLAYING, READY, NOT_READY, ERROR, PLAYING_FULLSCREEN }
	public enum MediaType { ON_TEXTURE, FULLSCREEN, ON_TEXTURE_FULLSCREEN }

	/// <summary>The length every video file plays for, in seconds.</summary>
	public const float VideoLength = 3f;

	string filename;
	MediaState state = MediaState.NOT_READY;
	float position, startedAt = -1f;

	public bool SetFilename(string filename) { this.filename = filename; return true; }
	public bool Init() { return true; }
	public bool Deinit() { state = MediaState.NOT_READY; startedAt = -1f; return true; }

	public bool Load(string filename, MediaType requestedType, bool playOnTextureImmediately, float seekPosition)
	{
		this.filename = filename;
		position = seekPosition;
		state = !string.IsNullOrEmpty(filename) && File.Exists(filename) ? MediaState.READY : MediaState.ERROR;
		if (state == MediaState.ERROR) Host.Print("video not found: " + filename);
		return true;
	}

	public MediaState GetStatus() { Advance(); return state; }
	public MediaState UpdateVideoData() { return GetStatus(); }
	public bool IsPlayableOnTexture() { return true; }
	public void SetVideoTextureID(int textureID) { }
	public int GetVideoWidth() { return 0; }
	public int GetVideoHeight() { return 0; }
	public float GetLength() { return state == MediaState.ERROR || state == MediaState.NOT_READY ? 0f : VideoLength; }
	public float GetCurrentPosition() { Advance(); return position; }
	public bool SeekTo(float position) { Advance(); this.position = Mathf.Clamp(position, 0f, VideoLength); if (startedAt >= 0f) startedAt = Time.time - this.position; return true; }

	public bool Play(bool fullScreen, float seekPosition)
	{
		if (state == MediaState.ERROR || state == MediaState.NOT_READY) return false;
		if (GetStatus() == MediaState.PLAYING) return SeekTo(seekPosition);
		position = Mathf.Clamp(seekPosition, 0f, VideoLength);
		startedAt = Time.time - position;
		state = MediaState.PLAYING;
		Host.Print("video played: " + filename + (position > 0f ? " from " + position.ToString("0.0") + "s" : ""));
		return true;
	}

	public bool Pause()
	{
		Advance();
		if (state != MediaState.PLAYING) return false;
		state = MediaState.PAUSED;
		startedAt = -1f;
		Host.Print("video paused: " + filename);
		return true;
	}

	public void OnPause() { Pause(); }

	void Advance()
	{
		if (state != MediaState.PLAYING || startedAt < 0f) return;
		position = Time.time - startedAt;
		if (position >= VideoLength) { position = VideoLength; state = MediaState.REACHED_END; startedAt = -1f; }
	}
}
