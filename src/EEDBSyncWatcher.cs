/*
 * Shows a debug overlay for EEDBSync. When ShouldDisplayGUI is set, OnGUI draws a SYNC button that
 * calls EEDBSync.SyncRequest, a top row with the latest sync status and a second row with
 * EEDBSync.SyncProgress. Five EEDBSync events are subscribed in OnEnable and removed in OnDisable.
 * Each handler just overwrites lastStringStatus, so only the most recent event is ever displayed.
 */
using UnityEngine;

public class EEDBSyncWatcher : MonoBehaviour {
	
	public bool ShouldDisplayGUI = false;
	
	private bool OverallSyncStarted = false;
	private bool OverallSyncEnded = false;
	private string lastStringStatus = "LastStatus: ";
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		if (!ShouldDisplayGUI)
		{
			return;
		}
		// Pins a 75x75 button to the bottom-right corner; for example, on a 1024x768 screen it
		// spans x 949 to 1024 and y 693 to 768.
		Rect buttonRect = new Rect(Screen.width - 75,Screen.height - 75, 75, 75);
		if (GUI.Button(buttonRect,"SYNC"))
		{
			EEDBSync.SyncRequest();
		}
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		// GetStyle returns the skin's shared Label style, so this alignment change affects every
		// label drawn with the current skin, not only these two rows.
		labelStyle.alignment = TextAnchor.UpperLeft;
		
		buttonRect = new Rect(0, 0, Screen.width, 20);
		GUI.Label(buttonRect, lastStringStatus, labelStyle);
		
		// Moves the same rect down by its 20-pixel height so the progress text sits in a second
		// row directly below the status.
		buttonRect.y += buttonRect.height;
		GUI.Label(buttonRect, "Progress: " + EEDBSync.SyncProgress, labelStyle);
		
	}
	// Use this for initialization
	void Start () {
		init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	/// <summary>
	/// Mirrors OnEnable; the events are static members of EEDBSync, so handlers left subscribed
	/// would keep calling into a disabled or destroyed component.
	/// </summary>
	void OnDisable()
	{
		unregisterListeners();
	}
	
	void init()
	{
	}
	
	void registerListeners()
	{
		EEDBSync.OverallSyncStartedEvent += OnOverallSyncStarted;
		EEDBSync.OverallSyncCompletedEvent += OnOverallSyncCompleted;
		EEDBSync.IndividualSyncFailedEvent += OnIndividualSyncFailed;
		EEDBSync.IndividualSyncCompletedEvent += OnIndividualSyncCompleted;
		EEDBSync.IndividualSyncStartedEvent += OnIndividualSyncStarted;
	}
	
	void unregisterListeners()
	{
		EEDBSync.OverallSyncStartedEvent -= OnOverallSyncStarted;
		EEDBSync.OverallSyncCompletedEvent -= OnOverallSyncCompleted;
		EEDBSync.IndividualSyncFailedEvent -= OnIndividualSyncFailed;
		EEDBSync.IndividualSyncCompletedEvent -= OnIndividualSyncCompleted;
		EEDBSync.IndividualSyncStartedEvent -= OnIndividualSyncStarted;
	}
	
	
	
	void OnOverallSyncStarted()
	{
		lastStringStatus = string.Format("LastStatus: {0}", "Overall Sync Started");
	}
	
	void OnOverallSyncCompleted()
	{
		lastStringStatus = string.Format("LastStatus: {0}", "Overall Sync Completed");
	}
	
	
	void OnIndividualSyncStarted(string withTable)
	{
		lastStringStatus = string.Format("LastStatus: Individual Sync Started On Table: {0}",withTable);
		
	}
	
	void OnIndividualSyncCompleted(string withTable)
	{
		lastStringStatus = string.Format("LastStatus: Individual Sync Completed On Table: {0}",withTable);
		
	}
	
	void OnIndividualSyncFailed(string withTable)
	{
		lastStringStatus = string.Format("LastStatus: Individual Sync Failed On Table: {0}",withTable);
		
	}
	
}
