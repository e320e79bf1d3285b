using UnityEngine;

public class VideoAnimMatcher : MonoBehaviour {
	public VideoSequenceInterface VideoControllerToWatch;
	public AnimationSequenceManager AnimationManagerToPlay;
	public string AnimationNameToPlay;


	// Use this for initialization
	void Start () {
		init ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.D)) {
			OnVideoStarted ();
		}
	}

	void OnEnable()
	{
		registerListeners ();

		//Test: If VideoControllerToWatch is null, then we'll start animation
		bool shouldStartAnim = (VideoControllerToWatch == null || VideoControllerToWatch.IsPlaying ());

		Debug.Log ("VideoAnimMatcher.OnEnable: shouldStartAnim: " + shouldStartAnim);

		if (Application.isEditor) {
			shouldStartAnim = false; //hack to fix that bug from editor: this script fails to find the video controller
		}
		if (shouldStartAnim) {
			AnimationManagerToPlay.PlayAnimation (AnimationNameToPlay);
		}
	}

	void OnDisable()
	{
		unregisterListeners ();
	}

	void init()
	{
	}

	void registerListeners()
	{
		if (VideoControllerToWatch != null) {
			VideoControllerToWatch.VideoStartedEvent += OnVideoStarted;
		}
	}

	void unregisterListeners()
	{
		if (VideoControllerToWatch != null) {
			VideoControllerToWatch.VideoStartedEvent -= OnVideoStarted;
		}
	}

	void OnVideoStarted() {
		Debug.Log ("VideoAnimMatcher.OnEnable: OnVideoStarted: ");
		if (AnimationManagerToPlay != null) {
			AnimationManagerToPlay.PlayAnimation (AnimationNameToPlay);
		}
	}
	

}
