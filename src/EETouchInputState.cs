/*
 * Tracks a single touch or pointer from press to release. It is fed by SetCurrentPosition calls
 * and classifies the gesture as a tap or a drag by elapsed time, distance moved, or either,
 * against the set thresholds. Positions and deltas are stored raw in screen pixels; the non-Raw
 * properties mirror them across the screen according to the processing behaviour. The gesture
 * state is computed lazily at most once per frame and cached. Setters that change its inputs reset
 * the cached frame so the next read recomputes it.
 */
using UnityEngine;

public class EETouchInputState
{
	public EETouchInputState()
	{
		this.isActive = false;
		this.currentPos = new Vector2(0f, 0f);
		this.initialPos = new Vector2(0f, 0f);
		this.currentDelta = new Vector2(0f, 0f);
		this.tapDuration = 0f;
		this.tapStartTime = 0f;
		this.cachedGestureState = EESimpleGestureState.Off;
		this.gestureBehaviour = EESimpleGestureDeterminationMethod.Off;
		this.processingBehaviour = EESimpleInputProcessingBehaviourType.None;
		this.tapThresholdDuration = 0f;
		this.tapThresholdDistance = 0f;
		// -1 never equals Time.frameCount, so the first read of CurrentGestureState always
		// computes.
		this.lastGestureCalculationFrame = -1;
	}
	
	public enum EESimpleGestureState
	{
		Tap				= 0,
		Drag			= 1,
		TapFinished		= 2,
		DragFinished	= 3,
		Off				= 4
	}
	
	public enum EESimpleGestureDeterminationMethod
	{
		Duration		= 0,
		Distance		= 1,
		DurationDistance= 2,
		Off				= 3
	}
	
	public enum EESimpleInputProcessingBehaviourType
	{
		None			= 0,
		/// <summary>
		/// The inverted modes mirror positions against the current screen size and negate deltas.
		/// </summary>
		InvertedX,
		InvertedY,
		InvertedXY
	}

	private bool isActive = false;

	private Vector2 currentPos = new Vector2(0f, 0f);

	private Vector2 initialPos = new Vector2(0f, 0f);

	private Vector2 currentDelta = new Vector2(0f, 0f);

	public Vector2 CurrentPos
	{
		get
		{
			return ProcessPosition(this.processingBehaviour, this.currentPos);
		}
	}
	
	public Vector2 InitialPos
	{
		get
		{
			return ProcessPosition(this.processingBehaviour, this.initialPos);
		}
	}
	
	public Vector2 CurrentDelta
	{
		get
		{
			return ProcessDelta(this.processingBehaviour, this.currentDelta);
		}
	}

	/// <summary>
	/// Displacement from the press point to the latest position.
	/// </summary>
	public Vector2 TotalDelta
	{
		get
		{
			return ProcessDelta(this.processingBehaviour, (this.currentPos - this.initialPos));
		}
	}

	public Vector2 CurrentPosRaw
	{
		get
		{
			return this.currentPos;
		}
	}
	
	public Vector2 InitialPosRaw
	{
		get
		{
			return this.initialPos;
		}
	}
	
	public Vector2 CurrentDeltaRaw
	{
		get
		{
			return this.currentDelta;
		}
	}
	
	public Vector2 TotalDeltaRaw
	{
		get
		{
			return (this.currentPos - this.initialPos);
		}
	}

	private float tapDuration = 0f;

	public float TapDuration
	{
		get
		{
			return this.tapDuration;
		}
	}

	/// <summary>
	/// A threshold with absolute value below 1 is treated as a fraction of the screen diagonal, so
	/// the distance is measured in the same units. A threshold of 0.05 on 1920x1080 (diagonal about
	/// 2203) means about 110 px, while a threshold of 20 means 20 pixels.
	/// </summary>
	public float TapDistance
	{
		get
		{
			return Mathf.Abs(this.TapThresholdDistance) < 1f ? this.TapDistanceRelative : this.TapDistanceRaw;
		}
	}

	public float TapDistanceRaw
	{
		get
		{
			return EETouchInputState.CalculateDistance(this.currentPos, this.initialPos);
		}
	}
	
	public float TapDistanceRelative
	{
		get
		{
			return EETouchInputState.CalculateDistance(this.currentPos, this.initialPos, true);
		}
	}
	
	private float tapStartTime = 0f;

	private EESimpleGestureState cachedGestureState = EESimpleGestureState.Off;

	private EESimpleGestureDeterminationMethod gestureBehaviour = EESimpleGestureDeterminationMethod.Off;

	private EESimpleInputProcessingBehaviourType processingBehaviour = EESimpleInputProcessingBehaviourType.None;

	private float tapThresholdDuration = 0f;

	public float TapThresholdDuration
	{
		get
		{
			return this.tapThresholdDuration;
		}
	}

	private float tapThresholdDistance = 0f;

	public float TapThresholdDistance
	{
		get
		{
			return this.tapThresholdDistance;
		}
	}

	private int lastGestureCalculationFrame = -1;

	public EESimpleGestureState CurrentGestureState
	{
		get
		{
			if(Time.frameCount != this.lastGestureCalculationFrame)
			{
				WorkOutCurrentGestureState();
			}
			return this.cachedGestureState;
		}
	}

	/// <summary>
	/// The first call after release starts a new gesture: the initial point is set, the delta is
	/// zeroed and the start time is stamped. Later calls store the step since the previous
	/// position. Passing tapFinished records this final position and then ends the gesture, so the
	/// state reads Off and the next call starts over. realtimeSinceStartup keeps the duration
	/// independent of Time.timeScale.
	/// </summary>
	public void SetCurrentPosition(Vector2 posToSet, bool tapFinished = false)
	{
		if(!this.isActive)
		{
			this.isActive = true;
			this.currentPos = posToSet;
			this.initialPos = this.currentPos;
			this.currentDelta = new Vector2(0f, 0f);
			this.tapStartTime = Time.realtimeSinceStartup;
		}
		else
		{
			this.currentDelta = posToSet - this.currentPos;
			this.currentPos = posToSet;
		}
		
		this.tapDuration = Time.realtimeSinceStartup - this.tapStartTime;
		if(tapFinished)
		{
			this.isActive = false;
		}
		
		// Without this, a read later in the same frame would return the state cached before this
		// position arrived.
		this.ForceRecalculationOfGestureState();
	}
	
	public void SetTapThresholdDistance(float toVal)
	{
		this.tapThresholdDistance = toVal;
		
		this.ForceRecalculationOfGestureState();
	}
	
	public void SetTapThresholdDuration(float toVal)
	{
		this.tapThresholdDuration = toVal;
		
		this.ForceRecalculationOfGestureState();
	}
	
	public void SetGestureBehaviour(EESimpleGestureDeterminationMethod toBehaviourType)
	{
		this.gestureBehaviour = toBehaviourType;
		
		this.ForceRecalculationOfGestureState();
	}
	
	/// <summary>
	/// The cache is not reset here: the gesture test uses raw distances, and mirroring does not
	/// change a distance.
	/// </summary>
	public void SetProcessingBehaviour(EESimpleInputProcessingBehaviourType toProcessingType)
	{
		this.processingBehaviour = toProcessingType;
	}
	
	private void WorkOutCurrentGestureState()
	{
		this.lastGestureCalculationFrame = Time.frameCount;
		this.cachedGestureState = CalculateGestureState();
	}

	/// <summary>
	/// A gesture that is not active, or a method of Off, gives Off. The comparisons are strict, so
	/// a value exactly at its threshold stays a Tap. For example, with the Duration method and a
	/// 0.2 s threshold, a press held 0.3 s is a Drag.
	/// </summary>
	private EESimpleGestureState CalculateGestureState()
	{
		if(this.isActive)
		{
			switch (this.gestureBehaviour)
			{
				case EESimpleGestureDeterminationMethod.Duration:
				{
					if(this.TapDuration > this.TapThresholdDuration)
					{
						return EESimpleGestureState.Drag;
					}
					else
					{
						return EESimpleGestureState.Tap;
					}
				}
				case EESimpleGestureDeterminationMethod.Distance:
				{
					if(this.TapDistance > this.TapThresholdDistance)
					{
						return EESimpleGestureState.Drag;
					}
					else
					{
						return EESimpleGestureState.Tap;
					}
				}
				case EESimpleGestureDeterminationMethod.DurationDistance:
				{
					if((this.TapDuration > this.TapThresholdDuration) || (this.TapDistance > this.TapThresholdDistance))
					{
						return EESimpleGestureState.Drag;
					}
					else
					{
						return EESimpleGestureState.Tap;
					}
				}
				default:
				break;
			}
		}

		return EESimpleGestureState.Off;
	}
	
	/// <summary>
	/// Mirrors against the screen size at the time of reading: with InvertedX on a 1080-wide
	/// screen, x 100 becomes 980.
	/// </summary>
	private static Vector2 ProcessPosition(EESimpleInputProcessingBehaviourType processingBehaviour, Vector2 toProcess)
	{
		switch (processingBehaviour)
		{
			case EESimpleInputProcessingBehaviourType.InvertedX:
			{
				return new Vector2(Screen.width - toProcess.x, toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.InvertedY:
			{
				return new Vector2(toProcess.x, Screen.height - toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.InvertedXY:
			{
				return new Vector2(Screen.width - toProcess.x, Screen.height - toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.None:
			default:
			return toProcess;
		}
	}
	
	/// <summary>
	/// Deltas are only negated, because the screen-size term cancels out when two mirrored
	/// positions are subtracted.
	/// </summary>
	private static Vector2 ProcessDelta(EESimpleInputProcessingBehaviourType processingBehaviour, Vector2 toProcess)
	{
		switch (processingBehaviour)
		{
			case EESimpleInputProcessingBehaviourType.InvertedX:
			{
				return new Vector2(-toProcess.x, toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.InvertedY:
			{
				return new Vector2(toProcess.x, -toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.InvertedXY:
			{
				return new Vector2(-toProcess.x, -toProcess.y);
			}
			case EESimpleInputProcessingBehaviourType.None:
			default:
			return toProcess;
		}
	}

	private void ForceRecalculationOfGestureState()
	{
		this.lastGestureCalculationFrame = -1;
	}

	public static float CalculateDistance(Vector2 a, Vector2 b, bool relative = false)
	{
		float dist = Vector2.Distance(a, b);
		if(relative)
		{
			dist = GetRelativeDistance(dist);
		}
		return dist;
	}
	
	/// <summary>
	/// Divides by the screen diagonal. On 1920x1080 (diagonal about 2203), 220 px becomes about
	/// 0.1.
	/// </summary>
	private static float GetRelativeDistance(float originalDistance)
	{
		return originalDistance / Vector2.Distance(new Vector2(Screen.width, Screen.height), Vector2.zero);
	}
}
