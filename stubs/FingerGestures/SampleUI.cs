// Stand-in for FingerGestures' SampleUI (the samples' on-screen help and status text): it keeps
// the texts and shows them as labels.
using UnityEngine;

public class SampleUI : MonoBehaviour
{
	public string helpText = string.Empty;
	public string StatusText = string.Empty;

	void OnGUI()
	{
		GUI.Label(new Rect(10, 10, Screen.width - 20, 40), StatusText);
		GUI.Label(new Rect(10, Screen.height - 50, Screen.width - 20, 40), helpText);
	}
}
