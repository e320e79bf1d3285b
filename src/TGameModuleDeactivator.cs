/*
 * Stops all sounds and resets time scale when OnZALDEFENAppWillExit runs.
 */
using UnityEngine;

public class TGameModuleDeactivator : MonoBehaviour {

	void OnZALDEFENAppWillExit()
	{
		SoundManager.DestroyAll();
		Time.timeScale = 1f;
	}
}
