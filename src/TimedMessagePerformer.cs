/*
 * Runs one timed countdown on its GameObject and reports its start, its end or its interruption
 * through C# events, and optionally through SendMessage to a chosen receiver. CoroutineRequest
 * clears any earlier run, stores the receiver, the function name and the per-phase messages, then
 * starts CoroutineLogic. CoroutineLogic waits out the delay, signals start, counts frame time up
 * to the duration, signals finish, and removes either the GameObject or just this component. Every
 * phase calls the same function name; only the string argument tells them apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimedMessagePerformer: MonoBehaviour
{
	#region EVENTS
	public delegate void TimedMessagePerformerDelegate();
	public event TimedMessagePerformerDelegate CoroutineStartedEvent;
	public event TimedMessagePerformerDelegate CoroutineFinishedEvent;
	public event TimedMessagePerformerDelegate CoroutineFailedEvent;
	#endregion EVENTS
	
	#region MEMVARS
	private GameObject sendMessageReceiver;
	private string functionName;
	private string customStartMessage;
	private string customFinishMessage;
	private string customFailedMessage;
	private bool runningCoroutine;
	private bool destroyGameObjectAtFinish;
	#endregion MEMVARS
	
	#region MAIN COROUTINE LOGIC
	public void CoroutineRequest(float duration, float delay = 0, bool shouldDestroyGameObjectAtFinish = true, 
								GameObject withCustomReceiver = null, string withFunctionName = null, 
								string withCustomStartMessage = null, string withCustomFinishMessage = null, string withCustomFailMessage = null)
	{
		
		// Runs before the new settings are stored, so an interrupted run reports failure with its
		// own receiver and messages.
		ResetPerformer();
		destroyGameObjectAtFinish = shouldDestroyGameObjectAtFinish; 
		sendMessageReceiver = withCustomReceiver;
		functionName = withFunctionName;
		customStartMessage = withCustomStartMessage;
		customFinishMessage = withCustomFinishMessage;
		customFailedMessage = withCustomFailMessage;
		// With no delay, the start signals fire before this call returns, since a Unity coroutine
		// runs synchronously up to its first yield.
		StartCoroutine(CoroutineLogic(duration, delay));
	}
	
	private IEnumerator CoroutineLogic(float duration, float delay)
	{
		runningCoroutine = true;
		
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		
		OnCoroutineStartedLogic();
		
		float timer = 0.0f;
		
		while(timer < duration)
		{
			timer += Time.deltaTime;
			// Yielding a plain value waits one frame; a duration of zero or less skips the loop
			// and finishes in the starting frame.
			yield return false;
		}
		
		runningCoroutine = false;
		
		OnCoroutineFinishedLogic();
		
		// runningCoroutine is already false here, so a normal finish raises no failure.
		KillPerformer();
	}
	#endregion MAIN COROUTINE LOGIC
	
	#region COROUTINE LIFECYCLE EVENT LOGIC
	private void ResetPerformer()
	{
		if (runningCoroutine)
		{
			OnCoroutineFailedLogic();	
		}
		
		StopAllCoroutines();
		sendMessageReceiver = null;
		customStartMessage = null;
		customFinishMessage = null;
		customFailedMessage = null;
	}
	
	private void KillPerformer()
	{
		if (runningCoroutine)
		{
			OnCoroutineFailedLogic();	
		}
		
		if (destroyGameObjectAtFinish)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Destroy(this);
		}
	}
	
	private void OnCoroutineStartedLogic()
	{
		RaiseCoroutinePerformerDelegate(CoroutineStartedEvent);
		SendCustomMessage(sendMessageReceiver, functionName, customStartMessage);
	}
	private void OnCoroutineFinishedLogic()
	{
		RaiseCoroutinePerformerDelegate(CoroutineFinishedEvent);
		SendCustomMessage(sendMessageReceiver, functionName, customFinishMessage);
	}
	private void OnCoroutineFailedLogic()
	{
		RaiseCoroutinePerformerDelegate(CoroutineFailedEvent);
		SendCustomMessage(sendMessageReceiver, functionName, customFailedMessage);
	}
	
	private void RaiseCoroutinePerformerDelegate(TimedMessagePerformerDelegate toRaise)
	{
		if (toRaise != null)
		{
			toRaise();
		}
	}
	
	#endregion COROUTINE LIFECYCLE EVENT LOGIC
	
	#region HELPER
	private static void SendCustomMessage(GameObject toObj, string withFunctionName, string msg)
	{
		if (toObj != null && !string.IsNullOrEmpty(withFunctionName) && !string.IsNullOrEmpty(msg))
		{
			// DontRequireReceiver means no error is raised when nothing on the receiver handles
			// the function.
			toObj.SendMessage(withFunctionName, msg, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

}
