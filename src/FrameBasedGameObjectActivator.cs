/*
 * Schedules GameObject SetActive changes for a given frame number and applies them either in
 * LateUpdate or after the frame renders, through a coroutine. The static request methods lazily
 * find or create one instance in the scene and add a condition to its list. Each pass scans that
 * list and applies the conditions whose frame and timing match. It also drops conditions whose
 * object was destroyed or whose frame has passed. Requests for a frame that has already passed are
 * refused and return null.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DORTANEX.Helper;

public class FrameBasedGameObjectActivator : MonoBehaviour
{
	private static FrameBasedGameObjectActivator instance;

	/// <summary>
	/// Reuses a component found in the scene. Otherwise it creates a GameObject named
	/// "FrameGOActivator" that carries one, and it may still return null if that fails.
	/// </summary>
	private static FrameBasedGameObjectActivator Instance
	{
		get
		{
			if(null == instance)
			{
				FrameBasedGameObjectActivator found = FindObjectOfType(typeof(FrameBasedGameObjectActivator)) as FrameBasedGameObjectActivator;
				if(null != found)
				{
					instance = found;
				}
			}
			if(null == instance)
			{
				GameObject newGo = GameObjectHelper.CreateGameObjectWithComponent<FrameBasedGameObjectActivator>("FrameGOActivator");
				if(null != newGo)
				{
					instance = newGo.GetComponent<FrameBasedGameObjectActivator>();
				}
			}
			return instance;
		}
	}

	private static bool EndOfApplication = false;

	private void Update()
	{

	}

	private void LateUpdate()
	{
		GOConditionsLogic(ActivateType.LateUpdate);
	}

	private void Start()
	{
		this.init();
	}

	private void OnEnable()
	{
		this.registerListeners();
		
		// Starts the loop that handles EndOfFrame conditions once every frame.
		StartCoroutine(ActivateDeactivateAtEndOfFrameIterator());
	}
	
	private void OnDisable()
	{
		this.unregisterListeners();
	}

	private void init()
	{

	}

	private void registerListeners()
	{

	}

	private void unregisterListeners()
	{

	}

	/// <summary>
	/// One pending request. It is returned to the caller, and it is removed from the list once
	/// applied or dropped.
	/// </summary>
	public class FrameBasedActivatorCondition
	{
		public GameObject gameObject;
		public bool toActiveState;
		public int frameNumberToChangeState;
		public ActivateType activateType;
	}

	private List<FrameBasedActivatorCondition> goConditions = new List<FrameBasedActivatorCondition>();

	/// <summary>
	/// The default frame is the current one, so the change happens later in this same frame.
	/// </summary>
	public static FrameBasedActivatorCondition ChangeActiveStateOfGameobjectAtEndOfFrame(GameObject goToChange, bool toActiveState, bool recursively)
	{
		return ChangeActiveStateOfGameobjectAtEndOfFrame(goToChange, toActiveState, recursively, Time.frameCount);
	}
	
	public static FrameBasedActivatorCondition ChangeActiveStateOfGameobjectAtEndOfFrame(GameObject goToChange, bool toActiveState, bool recursively, int frameNumber)
	{
		return ChangeActiveStateOfGameObject(ActivateType.EndOfFrame, goToChange, toActiveState, recursively, frameNumber);
	}

	public static FrameBasedActivatorCondition ChangeActiveStateOfGameobjectAtLateUpdate(GameObject goToChange, bool toActiveState, bool recursively)
	{
		return ChangeActiveStateOfGameobjectAtLateUpdate(goToChange, toActiveState, recursively, Time.frameCount);
	}

	public static FrameBasedActivatorCondition ChangeActiveStateOfGameobjectAtLateUpdate(GameObject goToChange, bool toActiveState, bool recursively, int frameNumber)
	{
		return ChangeActiveStateOfGameObject(ActivateType.LateUpdate, goToChange, toActiveState, recursively, frameNumber);
	}

	public static FrameBasedActivatorCondition ChangeActiveStateOfGameObject(ActivateType when, GameObject goToChange, bool toActiveState, bool recursively)
	{
		return ChangeActiveStateOfGameObject(when, goToChange, toActiveState, recursively, Time.frameCount);
	}

	public static FrameBasedActivatorCondition ChangeActiveStateOfGameObject(ActivateType when, GameObject goToChange, bool toActiveState, bool recursively, int frameNumber)
	{
		if(null != FrameBasedGameObjectActivator.Instance)
		{
			// Returns null when goToChange is null, when frameNumber is before the current frame,
			// or when no instance could be found or made.
			if((null != goToChange) && (frameNumber >= Time.frameCount))
			{
				FrameBasedActivatorCondition newCondition = new FrameBasedActivatorCondition();
				newCondition.activateType = when;
				newCondition.gameObject = goToChange;
				newCondition.toActiveState = toActiveState;
				newCondition.frameNumberToChangeState = frameNumber;
				
				FrameBasedGameObjectActivator.Instance.goConditions.Add(newCondition);
				return newCondition;
			}
		}
		return null;
	}

	public enum ActivateType
	{
		EndOfFrame = 0,
		LateUpdate = 1,
		/// <summary>
		/// EndOfFrame_LateUpdate matches both passes. Since a condition is removed once applied, it
		/// takes effect in LateUpdate, which runs before the end of the frame.
		/// </summary>
		EndOfFrame_LateUpdate = 2
	}

	/// <summary>
	/// The loop has no exit of its own and runs for as long as the coroutine lives.
	/// </summary>
	private IEnumerator ActivateDeactivateAtEndOfFrameIterator()
	{
		bool continueLooping = true;
		while(continueLooping)
		{
			this.GOConditionsLogic(ActivateType.EndOfFrame);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	private static void ChangeStateUsingCondition(FrameBasedActivatorCondition conditionToUse)
	{
		if(null == conditionToUse)
		{
			return;
		}
		
		GameObject go = conditionToUse.gameObject;
		if(null == go)
		{
			return;
		}
		
		Debug.Log("FrameBasedGameObjectActivator.ChangeStateUsingCondition: " + go.name + " : " + conditionToUse.activateType);
		go.SetActive(conditionToUse.toActiveState);
	}
	
	private void GOConditionsLogic(ActivateType typeCondition)
	{
		int curFrame = Time.frameCount;
		
		// Walking backwards lets RemoveAt drop entries without shifting the ones not yet visited.
		for(int loopA = goConditions.Count - 1; loopA > -1 ; loopA--)
		{
			FrameBasedActivatorCondition curGoCon = goConditions[loopA];
			GameObject tGo = curGoCon.gameObject;
			
			// The type filter runs first, so a condition whose object was destroyed is only
			// cleared by a pass of its own timing.
			if(false == this.EquivalentTypeCheck(typeCondition, curGoCon.activateType))
			{
				continue;
			}
			
			// Unity's overloaded == makes a destroyed GameObject compare equal to null here.
			if(null == tGo)
			{
				//object has been deleted before any state change occurred.
				goConditions.RemoveAt(loopA);
			}
			else if(curFrame > curGoCon.frameNumberToChangeState)
			{
				//for some reason the frame has been skipped, don't perform action goes in the past not real time ;) !
				goConditions.RemoveAt(loopA);
			}
			else if(curFrame == curGoCon.frameNumberToChangeState)
			{
				// Conditions for later frames fall through every branch and stay in the list.
				ChangeStateUsingCondition(curGoCon);
				goConditions.RemoveAt(loopA);
			}
		}
	}
	
	private bool EquivalentTypeCheck(ActivateType typeOne, ActivateType typeTwo)
	{
		if(typeOne == typeTwo)
		{
			return true;
		}
		if(typeOne == ActivateType.EndOfFrame_LateUpdate)
		{
			return true;
		}
		if(typeTwo == ActivateType.EndOfFrame_LateUpdate)
		{
			return true;
		}
		return false;
	}
}
