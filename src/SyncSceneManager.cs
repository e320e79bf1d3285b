/*
 * Runs the startup sync scene. The first Update requests the database sync through EEDBSync, and
 * later Updates push its progress to the sync GUI until a completion or abort event arrives.
 * Either event finishes the GUI. When the icon move ends, the preload overlay is shown, and on the
 * iPhone player outside the editor a full-screen video starts. The main scene loads when the
 * overlay transition ends with no video pending, when the video completes, or on resume after a
 * finished sync with the video still requested.
 */
using UnityEngine;
using DORTANEX.Helper;

public class SyncSceneManager : MonoBehaviour {
	
	public SyncSceneGUI					SyncGUIController												= null;
	
	public string MainSceneName {
		get { return "Main"; }
	}
	
	public string VideoPath {
		get { return "SyncScene/Eltera.m4v"; }
	}
	
	/// <summary>
	/// In the editor, clears all PlayerPrefs at start except dbversion.
	/// </summary>
	public bool							EditorShouldResetPlayerPrefs									= false;
	
	private bool						syncRequested													= false;
	private bool						syncFinished													= false;
	private bool						videoRequested													= false;
	
	
	// MonoBehaviour.
	
	private void Update() {
		// The first frame sends the sync request; after that, progress is copied each frame until
		// a sync event sets syncFinished.
		if(syncRequested)
		{
			if(syncFinished == false)
			{
				if(SyncGUIController != null)
				{
					SyncGUIController.SetSyncProgress(EEDBSync.SyncProgress);
				}
			}
		}
		else
		{
			EEDBSync.SyncRequest();
			
			syncRequested		= true;
		}
	}
	
	private void Start() {
		init();
	}
	
	private void OnEnable() {
		registerListeners();
	}
	
	private void OnDisable() {
		unregisterListeners();
	}
	
	
	// SyncSceneManager.
	
	private void init() {
		Debug.Log("SyncSceneManager.init()");
		
		if(Application.isEditor && EditorShouldResetPlayerPrefs)
		{
			// dbversion is read before DeleteAll and written back so it survives the reset; if it
			// was never stored, GetInt returns 0 and 0 is written.
			int dbVersion												= PlayerPrefs.GetInt("dbversion");
			
			PlayerPrefs.DeleteAll();
			
			PlayerPrefs.SetInt("dbversion", dbVersion);
		}
		
		if(SyncGUIController != null)
		{
			// The trailing newline puts the GUI's percentage on the next line.
			SyncGUIController.SetSyncStatusString("SYNCING\n");
		}
	}
	
	private void registerListeners() {
		if(SyncGUIController != null)
		{
			// Paired with unregisterListeners in OnDisable, so a disabled manager stops receiving
			// GUI and sync events.
			SyncGUIController.SyncSceneGUIEvent						+= OnSyncGUIEvent;
		}
		
		EEDBSync.OverallSyncCompletedEvent							+= OnSyncComplete;
		EEDBSync.IndividualSyncFailedEvent							+= OnIndividualEEDBSyncFailed;
		EEDBSync.OverallSyncAbortedEvent							+= OnEEDBSyncAborted;
	}
	
	private void unregisterListeners() {
		if(SyncGUIController != null)
		{
			SyncGUIController.SyncSceneGUIEvent						-= OnSyncGUIEvent;
		}
		
		EEDBSync.OverallSyncCompletedEvent							-= OnSyncComplete;
		EEDBSync.IndividualSyncFailedEvent							-= OnIndividualEEDBSyncFailed;
		EEDBSync.OverallSyncAbortedEvent							-= OnEEDBSyncAborted;
	}
	
	private void OnApplicationPause(bool pause) {
		Debug.Log("SyncSceneManager.OnApplicationPause: A: " + pause);
		if(pause == false)
		{
			Debug.Log("SyncSceneManager.OnApplicationPause: B:" + syncFinished + " " + videoRequested);
			// On resume, a finished sync with a video still requested tears down the video and
			// loads with forceFinish, which skips the videoRequested check in FinishLogic.
			bool shouldForceFinish	= syncFinished == true && videoRequested == true;
			
			if(shouldForceFinish)
			{
				Debug.Log("SyncSceneManager.OnApplicationPause: C:");
				Video_FullScreenBinding.DestroyVideo();
				FinishLogic(true);
			}
		}
	}
	
	private void OnIndividualEEDBSyncFailed(string withTable) {
		Debug.Log("SyncSceneManager.OnIndividualEEDBSyncFailed: " + withTable);
	}
	
	private void OnEEDBSyncAborted() {
		Debug.Log("SyncSceneManager.OnEEDBSyncAborted: ");
		
		// An abort counts as finished, so Update stops copying progress, and the GUI still plays
		// its closing transitions with a failure status.
		syncFinished					= true;
		
		if(SyncGUIController != null)
		{
			SyncGUIController.SetSyncStatusString("<color=red>SYNC FAILED</color>\n");
			SyncGUIController.FinishGUI();
		}
	}
	
	private void OnSyncComplete() {
		Debug.Log("SyncSceneManager.OnSyncComplete: ");
			
		syncFinished						= true;
		
		if(SyncGUIController != null)
		{
			// Forces the display to 100% whatever the last polled value was.
			SyncGUIController.SetSyncProgress(1);
			SyncGUIController.FinishGUI();
		}
	}
	
	private void OnSyncGUIEvent(string message) {
		if(string.IsNullOrEmpty(message))
		{
			return;
		}
		
		switch(message)
		{
			// These strings must match the messages raised by SyncSceneGUI.
			case "elteraIconTransitionFinished":
			OnSyncGUITransitionOutComplete();
			break;
			
			case "loadSceneTransitionFinished":
			FinishLogic();
			break;
		}
	}
	
	private void OnSyncGUITransitionOutComplete() {
		// Handle iOS only video callback.
		
		bool shouldUseVideoScript	= Application.platform == RuntimePlatform.IPhonePlayer && Application.isEditor == false;
		
		if(shouldUseVideoScript)
		{
			RequestVideo();
		}
		
		if(SyncGUIController != null)
		{
			SyncGUIController.ShowPreLoadSceneGUI(true);
		}
	}
	
	private void OnVideoComplete(string message) {
		Video_FullScreenBinding.DestroyVideo();
		
		videoRequested														= false;
		
		FinishLogic();
	}
	
	private void RequestVideo() {
		string videoName													= TransformHelper.GetFullHierachyName(transform);
		
		// OnVideoComplete appears here only as a string, so renaming that method also needs this
		// argument changed.
		Video_FullScreenBinding.Init(VideoPath, false, videoName, "OnVideoComplete", FullScreenMovieScalingMode.AspectFill, true);
		
		videoRequested														= true;
	}
	
	private void FinishLogic(bool forceFinish = false) {
		// While a video is pending, the overlay's finish does nothing, and loading waits for
		// OnVideoComplete or the resume path.
		bool shouldFinish													= videoRequested == false;
		
		Debug.Log("SyncSceneManager.FinishLogic: " + shouldFinish + " " + forceFinish);
		
		if(shouldFinish || forceFinish)
		{
			Application.LoadLevelAsync(MainSceneName);
		}
	}
}
