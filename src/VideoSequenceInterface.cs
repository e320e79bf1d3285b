/*
 * Abstract base for video players. Subclasses implement play, pause and progress queries for the
 * video named by VideoName, and report start and finish through the two events.
 */
using UnityEngine;

public abstract class VideoSequenceInterface : MonoBehaviour
{
	public string VideoName;
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Public Methods:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public abstract void PlayRequest();
	public abstract void PauseRequest();
	
	public abstract bool IsPlaying();
	public abstract float CurrentProgress();
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Events:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public delegate void VideoSequenceDelegate();
	
	public event VideoSequenceDelegate VideoStartedEvent;
	public event VideoSequenceDelegate VideoFinishedEvent;
	
	/// <summary>
	/// C# lets only the declaring class invoke an event, so subclasses raise it through these
	/// helpers. With no subscribers, nothing happens.
	/// </summary>
	protected void RaiseVideoStartedEvent()
	{
		if (VideoStartedEvent != null) VideoStartedEvent();
	}
	
	protected void RaiseVideoFinishedEvent()
	{
		if (VideoFinishedEvent != null) VideoFinishedEvent();
	}
}
