/*
 * Abstract MonoBehaviour base for SequenceInterface implementers: subclasses supply start, reset
 * and stop, and call the protected raisers to fire the started and finished events.
 */
using UnityEngine;

public abstract class MonoSequencer: MonoBehaviour, SequenceInterface
{
	public event SequenceInterfaceDelegate SequenceStartedEvent;
	public event SequenceInterfaceDelegate SequenceFinishedEvent;
	
	public abstract void StartSequence();
	public abstract void ResetSequence(float toLerpVal = 0);
	public abstract void StopSequence();
	
	
	protected void RaiseSequenceStartedEvent()
	{
		RaiseSequenceInterfaceDelegate(SequenceStartedEvent);
	}
	
	protected void RaiseSequenceFinishedEvent()
	{
		RaiseSequenceInterfaceDelegate(SequenceFinishedEvent);
	}
	
	/// <summary>
	/// The event's delegate arrives as a value, so the null check and the call use one snapshot.
	/// </summary>
	private void RaiseSequenceInterfaceDelegate(SequenceInterfaceDelegate toRaise)
	{
		if (toRaise != null)
		{
			toRaise();
		}
	}
}
