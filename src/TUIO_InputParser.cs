/*
 * Turns each frame's touch points from the device, the mouse input or TUIO into a capped list of
 * CachedTouch objects that keep their identity across frames, and raises started, tap and finished
 * events as touches come and go. CalculateTouches does all the work at most once per frame. Both
 * list getters call it first, so whichever reader runs first in a frame triggers the update. The
 * list and the two input components are static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class TUIO_InputParser
{
	/// <summary>
	/// Optional hook assigned through InputParser; when set, every touch position is passed through
	/// ParseTouch, and the returned value is what gets stored.
	/// </summary>
	public interface iInputParser
	{
		Vector2 ParseTouch(Vector2 point);
	}

	public static iInputParser InputParser;


	/// <summary>
	/// Caps the cached list; touches beyond the cap stay uncached for that pass and are picked up
	/// on a later pass once a slot frees.
	/// </summary>
	public static readonly int MaxTouchCount = 5;
	/// <summary>
	/// Compared with &lt;= against CachedTouch.TapDuration when a touch finishes.
	/// </summary>
	public static readonly float TapDurationThreshold = 1f;
	public static bool EditorShouldUseMouse = true;
	
	private static List<CachedTouch> cachedTouches = new List<CachedTouch>();
	/// <summary>
	/// Both getters return the same list, which also holds touches that have finished but have not
	/// yet been removed.
	/// </summary>
	public static List<CachedTouch> AllTouches { get { CalculateTouches(); return cachedTouches; } }
	public static List<CachedTouch> ActiveTouches 
	{
		get 
		{
			CalculateTouches();
			return cachedTouches;
		}
	}
	
	public delegate void TUIO_InputParserDelegate(CachedTouch relevantTouch);
	public static event TUIO_InputParserDelegate TouchStartedEvent;
	public static event TUIO_InputParserDelegate TouchFinishedEvent;
	public static event TUIO_InputParserDelegate TapFinishedEvent;
	
	private static TuioInput inputBehaviour_TUIO;
	private static MouseInput inputBehaviour_Mouse;
	private static bool initialised = false;
	/// <summary>
	/// Starts at -1 so that frame 0 also passes the check.
	/// </summary>
	private static int lastCapturedFrame = -1;
	
	public static void CalculateTouches()
	{
		// Limits the update to one run per Time.frameCount; repeat calls within a frame return at
		// once and leave the list unchanged.
		if (lastCapturedFrame < Time.frameCount)
		{
			if (!initialised)
			{
				Init();
			}
			
			EnsureInputParsersAreInScene();
			
			Touch[] allTouches = null;
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				allTouches = Input.touches;
			}
			else if (Application.isEditor && EditorShouldUseMouse)
			{
				allTouches = MouseInput.touches;
			}
			else
			{
				allTouches = TuioInput.touches;
			}
			
			// Starts with every incoming touch; the loop below removes the IDs already cached,
			// leaving only unseen touches.
			List<Touch> newTouches = new List<Touch>(allTouches);
			List<Touch> processedTouches = new List<Touch>();
			
			
			// match touches that are already cached
			for (int i = 0; i < allTouches.Length; i++)
			{
				Touch checkTouch = allTouches[i];
				
				for (int i2 = 0; i2 < cachedTouches.Count; i2++)
				{
					// if there is a match, we're no longer interested in it for new blobs
					if (cachedTouches[i2].TouchID == checkTouch.fingerId)
					{
						newTouches.Remove(checkTouch);
						processedTouches.Add(checkTouch);
					}
				}
			}
			
			// New touches
			while (newTouches.Count > 0 && cachedTouches.Count < MaxTouchCount)
			{
				// With 4 cached and 3 unseen touches, only the first unseen one is added before
				// the count reaches the cap of 5; the other two are not processed on this pass.
				Touch newTouch = newTouches[0];
				CachedTouch newCachedTouch = CreateCachedTouch(newTouch.fingerId);
				cachedTouches.Add(newCachedTouch);
				newTouches.RemoveAt(0);
				processedTouches.Add(newTouch);
			}
			
			
			// Sized after new touches are added, so every cached index has a flag. An index left
			// false marks a cached touch that is missing from this frame's input or reported Ended
			// or Canceled.
			bool[] activeCachedTouches = new bool[cachedTouches.Count];
				
			// update all others and check for cursor ending
			for (int i = 0; i < processedTouches.Count; i++)
			{
				Touch checkTouch = processedTouches[i];
				
				int checkTouchID = -1;
				for (int i2 = 0; i2 < cachedTouches.Count; i2++)
				{
					if (checkTouch.fingerId == cachedTouches[i2].TouchID)
					{
						checkTouchID = i2;
						break;
					}
				}
				
				if (checkTouchID > -1)
				{
					CachedTouch checkCachedTouch = cachedTouches[checkTouchID];
					
					bool isFlaggedAsDone = (checkTouch.phase == TouchPhase.Canceled || checkTouch.phase == TouchPhase.Ended);
					activeCachedTouches[checkTouchID] = !isFlaggedAsDone;
					
					// skip updating ones which are done anyway
					bool touchBegin = false;
					if (!isFlaggedAsDone)
					{
						// A touch counts as beginning when it is live in the input but its cached
						// entry is not yet active, so TouchStartedEvent fires once per activation.
						touchBegin = !checkCachedTouch.IsActive;
					}
					
					Vector2 newPos = checkTouch.position;
					
					if (InputParser != null)
					{
						newPos = InputParser.ParseTouch(newPos);
					}
					
					// The position is stored even for Ended or Canceled touches, so the last
					// reported point is recorded before the touch is finished.
					checkCachedTouch.SetPosition(newPos, false);
					
					if (touchBegin)
					{
						RaiseTouchStartedEvent(checkCachedTouch);	
					}
				}
			}
						
			
			// check for removing cached touched not updated during this pass
			for (int i = activeCachedTouches.Length - 1; i >= 0; i--)
			{
				// The loop walks backwards so that RemoveAt does not shift entries still to be
				// visited. An unflagged touch that is still active is finished and kept. Only one
				// that is already inactive is removed, so removal waits for a pass where IsActive
				// is false.
				if(!activeCachedTouches[i])
				{
					CachedTouch probablyDone = cachedTouches[i];
					
					if (probablyDone.IsActive)
					{
						bool isTap = (probablyDone.TapDuration <= TapDurationThreshold);
						bool isStillActive = true;
						
						probablyDone.FinishTouch();
						
						if (isTap)
						{
							// A short touch raises TapFinishedEvent and then TouchFinishedEvent,
							// since isStillActive is always true.
							RaiseTapFinishedEvent(probablyDone);
						}
						
						if (isStillActive)
						{
							RaiseTouchFinishedEvent(probablyDone);
						}
					}
					else
					{
						cachedTouches.RemoveAt(i);
					}
				}
			}
			
			lastCapturedFrame = Time.frameCount;
		}
	}
	
	private static void Init()
	{
		// Empties the cache once, before the first update.
		cachedTouches.Clear();
		initialised = true;	
	}
	
	private static void EnsureInputParsersAreInScene()
	{
		// assign or create the TUIO input parser
		if (inputBehaviour_TUIO == null)
		{
			// Reuses a component already in the scene, or else creates an "InputParser" object;
			// the MouseInput is added to that same object. Unity's null check also matches
			// destroyed components, so they are found or created again on the next pass.
			inputBehaviour_TUIO = (TuioInput)Object.FindObjectOfType(typeof(TuioInput));
			if (inputBehaviour_TUIO == null)
			{
				GameObject TUIOobject = new GameObject("InputParser");
				inputBehaviour_TUIO = TUIOobject.AddComponent<TuioInput>();
			}
		}
			
		// assign or create the mouse parser
		if (inputBehaviour_Mouse == null)
		{
			inputBehaviour_Mouse = (MouseInput)Object.FindObjectOfType(typeof(MouseInput));
			
			if (inputBehaviour_Mouse == null)
			{
				inputBehaviour_Mouse = inputBehaviour_TUIO.gameObject.AddComponent<MouseInput>();
			}
		}
	}
	
	private static CachedTouch CreateCachedTouch(int withID)
	{
		CachedTouch cachedTouch = new CachedTouch();
		// Each new entry uses InvertedY processing and is keyed by the input's fingerId, which the
		// matching loops compare against TouchID.
		cachedTouch.SetProcessingBehaviour(CachedTouch.InputProcessingBehaviourType.InvertedY);
		cachedTouch.SetID(withID);
		
		return cachedTouch;
	}
	
	private static void RaiseTouchStartedEvent(CachedTouch relevantTouch)
	{
		RaiseTUIO_InputParserDelegate(TouchStartedEvent, relevantTouch);
	}
	
	private static void RaiseTouchFinishedEvent(CachedTouch relevantTouch)
	{
		RaiseTUIO_InputParserDelegate(TouchFinishedEvent, relevantTouch);
	}
	
	private static void RaiseTapFinishedEvent(CachedTouch relevantTouch)
	{
		RaiseTUIO_InputParserDelegate(TapFinishedEvent, relevantTouch);
	}
	
	private static void RaiseTUIO_InputParserDelegate(TUIO_InputParserDelegate toRaise, CachedTouch relevantTouch)
	{
		// With no handlers attached the event is null, so raising it is skipped.
		if (toRaise != null)
		{
			toRaise(relevantTouch);
		}
	}	
}
