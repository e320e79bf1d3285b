/*
 * Runs two independent timers, each defaulting to 1800 seconds. One unloads unused assets and
 * waits for that to finish; the other forces a garbage collection. Each coroutine schedules the
 * next when it is done, and a duration of zero or less ends that chain.
 */
using System.Collections;
using System;

using UnityEngine;

public class IBar_Unloader : MonoBehaviour {
	public float UnloadDuration = 30 * 60;
	public float GCCollectDuration = 30 * 60;

	void Start() {
		StartUnloadAssetsOperation();
		StartGCCollectOperation();
	}

	IEnumerator UnloadAssetsEnumerator(float afterDuration) {
		if (afterDuration > 0) {
			yield return new WaitForSeconds(afterDuration);
		}

		AsyncOperation unloadAssetsOp = Resources.UnloadUnusedAssets();

		while (!unloadAssetsOp.isDone) {
			yield return false;
		}

		StartUnloadAssetsOperation();
	}

	IEnumerator GCCollectEnumerator(float afterDuration) {
		if (afterDuration > 0) {
			yield return new WaitForSeconds(afterDuration);
		}

		GC.Collect();
		yield return false;

		StartGCCollectOperation();
	}

	void StartUnloadAssetsOperation() {
		if (UnloadDuration > 0) {
			StartCoroutine(UnloadAssetsEnumerator(UnloadDuration));
		}
	}

	void StartGCCollectOperation() {
		if (GCCollectDuration > 0) {
			StartCoroutine(GCCollectEnumerator(GCCollectDuration));
		}
	}
}
