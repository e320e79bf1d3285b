/*
 * The small shared types the components name: the sound categories, the buffer, preparation and
 * sequence interfaces, and the design orientation of MetrikGUI.
 */
using UnityEngine;

public enum EESoundType
{
	Sound,
	Music
}

public interface BufferInterface
{
	float GetBufferPercentage();
	void SetBufferPercentage( float toPercentage );
	void ResetBuffer();
	void FinishBuffer();
}

public interface ContentPreparationInterface
{
	float GetPreparationProgress();
	void CancelPreparation();
}

public delegate void SequenceInterfaceDelegate();

public interface SequenceInterface
{
	event SequenceInterfaceDelegate SequenceStartedEvent;
	event SequenceInterfaceDelegate SequenceFinishedEvent;
	void StartSequence();
	void ResetSequence( float toLerpVal = 0 );
	void StopSequence();
}

public enum Orientation
{
	PORTRAIT,
	LANDSCAPE
}
