/*
 * Runs the unit tests at a time picked in the inspector: straight away in Start, after the first
 * frame has rendered, or when an on-screen button is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WELTERENRunTests : MonoBehaviour
{
	public enum RunType
	{
		OnStart,
		EndOfFirstFrame,
		OnGUI
	}

	public RunType testMethod;

	void Start()
	{
		switch (testMethod)
		{
		case RunType.OnStart:
			RunTests();
			break;
		case RunType.EndOfFirstFrame:
			StartCoroutine(RunTestsAtEndOfFrame());
			break;
		case RunType.OnGUI:
			// Do nothing
			break;
		default:
			RunTests();
			break;
		}
	}

	void OnGUI()
	{
		if (testMethod == RunType.OnGUI && GUI.Button(new Rect(0, 0, 200, 200), "Run Tests")) {
			RunTests();
		}
	}

	void RunTests()
	{
		Type[] types = { };
		EENUnitLiteUnityRunner.RunTests(types, null);
	}

	IEnumerator RunTestsAtEndOfFrame()
	{
		// The coroutine waits until the first frame has finished before running.
		yield return new WaitForEndOfFrame();
		RunTests();
	}
}
