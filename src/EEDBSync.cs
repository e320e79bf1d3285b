/*
 * Pulls table data from a server one mapped table at a time and writes each returned row into the
 * local database through the decoder. A sync run walks map in order: SyncNext advances
 * currentMapIndex and requests that table's sync.json. The downloader's completion callback parses
 * the body in Process_JSON. Success moves on to the next entry, while failure spends one of the
 * run's retries and requests the same entry again. Per-table last-sync times are kept in
 * PlayerPrefs, so each request asks only for changes after that time. Static events report overall
 * and per-table progress, and the static members reach the single scene instance.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

//syncs with an external server and saves the data in the DB
public class EEDBSync : MonoBehaviour {

    //syncs with the external server and posts the data to the DB
    //working of the assumption:
    //   API is unauthed atm

    #region Variables

    //custom classes
    [Serializable]
    public class ModelToClassMapping {
        /// <summary>
        /// Must equal a top-level key of the server JSON and is also the table's path segment in
        /// the sync URL; className is resolved with Type.GetType, so it needs a name that call can
        /// find.
        /// </summary>
        public string serverModelName;
        public string className;

        public ModelToClassMapping() {
            serverModelName = string.Empty;
            className = string.Empty;
        }

        public ModelToClassMapping(string withServerModelName, string withClassName) {
            serverModelName = withServerModelName;
            className = withClassName;
        }
    }

    //events
    public delegate void OverallSyncDelegate();
    /// <summary>
    /// Each run raises Started, then either Completed or Aborted; Aborted comes only from StopSync
    /// while a run is active.
    /// </summary>
    public static event OverallSyncDelegate OverallSyncStartedEvent; //analytics may use event
    public static event OverallSyncDelegate OverallSyncCompletedEvent; //analytics may use event
    public static event OverallSyncDelegate OverallSyncAbortedEvent; //analytics may use event

    public delegate void IndividualSyncProgress(string withTable);
    /// <summary>
    /// Per-table events carry the server model name; Failed fires on every failed attempt, so a
    /// retried table can report several failures before it completes.
    /// </summary>
    public static event IndividualSyncProgress IndividualSyncStartedEvent; //analytics may use event
    public static event IndividualSyncProgress IndividualSyncCompletedEvent; //analytics may use event
    public static event IndividualSyncProgress IndividualSyncFailedEvent; //analytics may use event

    //members
    public ModelToClassMapping[] map;

    /// <summary>
    /// -1 means idle; otherwise it is the index into map of the table being requested. Syncing,
    /// SyncProgress and PerformSyncRequest all read it.
    /// </summary>
    private int currentMapIndex = -1;
    /// <summary>
    /// Table of the most recent request, used to name the table in failure events.
    /// </summary>
    private string serverModelName = null;

    /// <summary>
    /// Static, and it starts true, so progress reads 1 before any sync. Afterwards it reads 1 after
    /// a completed run and 0 after an aborted one.
    /// </summary>
    private static bool lastSyncSuccessful = true;

    private static EEDBSync cachedInstance = null;

    //custom objects
    public IDownloader downloader;
    public EEDecoder decoder;

	public string syncURL;
	public string appendURL;
    public int failRetryAttempts;
    public bool editorShouldResyncAll;
    /// <summary>
    /// Counts down across the whole run, not per table, because only PerformSyncRequest resets it.
    /// With failRetryAttempts 3, failures on different tables add up: 3→2 retry, 2→1 retry, 1→0
    /// stop.
    /// </summary>
    private int failRetryCounter;

    /// <summary>
    /// Stops the handlers from being subscribed twice. It is set even when downloader is null, so a
    /// later subscription happens only after unregisterListeners clears it.
    /// </summary>
    private bool listenersRegistered = false;

    #endregion

    #region properties
    //entity access
    static EEDBSync instance {
        get {
            //check if unassigned!
            if (cachedInstance == null) {
                // The first lookup searches the scene and subscribes the found object's handlers;
                // registerListeners ignores repeat calls, so this does not double-subscribe
                // alongside OnEnable.
                cachedInstance = GameObject.FindObjectOfType(typeof(EEDBSync)) as EEDBSync;
                if (cachedInstance != null) {
                    cachedInstance.registerListeners();
                }
            }

            return cachedInstance;
        }
        set {
            cachedInstance = value;
        }
    }

	public static bool Syncing
    {
        get
        {
            return (instance != null && instance.currentMapIndex != -1);
        }
    }

    public static float SyncProgress
    {
        get
        {
            if (Syncing)
            {
                // Share of tables already finished, with the one in flight counted as not done: 4
                // mapped tables at index 2 give 2 × 0.25 = 0.5.
                float increment = 1f / instance.map.Length;
                return instance.currentMapIndex * increment;
            }
            return lastSyncSuccessful ? 1f : 0f;
        }
    }
    #endregion

    #region init, singleton and destroy
    //Use this for initialization
    void Start()
    {
        init();
    }

    static string GetUniqueInstallGUID()
    {
        const string GUID_KEY = "EEDBSync.InstallGUID";
        string guid = PlayerPrefs.GetString(GUID_KEY);
        Guid emptyGuid = new Guid();
        // A stored value counts as valid only if its length matches a default-formatted Guid
        // string, which is 36 characters. A missing key returns an empty string, so a new GUID is
        // generated and saved once per install.
        if(emptyGuid.ToString().Length != guid.Length) // create a new one if none valid is stored
        {
            guid = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(GUID_KEY, guid);
            PlayerPrefs.Save();
        }

        return guid;
    }
    #endregion

    #region Event System Add/Remove
    void OnEnable() {
        registerListeners();
    }
    
    void OnDisable() {
        unregisterListeners();
    }

    #endregion
    #region Instance Initialisation
	void init() {
		// A later component replaces the earlier instance with a warning instead of being refused,
		// so the last one to run Start is used.
		if(instance != null && instance != this) {
			Debug.LogWarning(string.Format("EEDBSync.instance already exists, setting anyway. Was previously: {0}", instance.name));
		}
		
		instance = this;
	}

	private void registerListeners()
	{
		if (!listenersRegistered)
		{
			listenersRegistered = true;
			if (downloader != null)
			{
				downloader.OnDownloadFailedEvent += OnDownloadFailed;
				downloader.OnDownloadCompleteEvent += OnDownloadComplete;
			}
		}
	}

	private void unregisterListeners()
	{
		listenersRegistered = false;
		if (downloader != null)
		{
			downloader.OnDownloadFailedEvent -= OnDownloadFailed;
			downloader.OnDownloadCompleteEvent -= OnDownloadComplete;
		}
	}
    #endregion
    #region Event Handlers
    private void HandleOverallSyncCompleted()
    {
        if (OverallSyncCompletedEvent != null)
            OverallSyncCompletedEvent();
    }

    private void HandleOverallSyncStarted()
    {
        if (OverallSyncStartedEvent != null)
            OverallSyncStartedEvent();
    }

    private void HandleOverallSyncAborted()
    {
        if (OverallSyncAbortedEvent != null)
            OverallSyncAbortedEvent();
    }

    private void HandleIndividualSyncCompleted(string withTable)
    {
        if (IndividualSyncCompletedEvent != null)
            IndividualSyncCompletedEvent(withTable);
    }

    private void HandleIndividualSyncFailed(string withTable)
    {
        if (IndividualSyncFailedEvent != null)
            IndividualSyncFailedEvent(withTable);
    }

    private void HandleIndividualSyncStarted(string withTable)
    {
        if(IndividualSyncStartedEvent != null)
            IndividualSyncStartedEvent(withTable);
    }
    #endregion

    #region Download Events
    /// <summary>
    /// Returns false when json is null, not a JSON object, or when a mapped table fails to convert.
    /// Keys with no mapping, such as _info, are skipped. The fallback time is used only when the
    /// body has no _info.sync_time.
    /// </summary>
    bool Process_JSON(string json, string fallback_synctime = "") {

        Debug.Log("EEDBSync.Attempting To Parse Json");

        bool success = true;

        if (json == null) {
            return false;
        }

        //Convert the JSON string to an object (Dictionary is an alias)
        Dictionary<string, object> root = null;

        try {
            // A top-level array or invalid text makes this throw; the catch leaves root null and
            // the method returns false.
            root = (Dictionary<string, object>)JsonReader.Deserialize(json);
        }
        catch (System.Exception e) {
            Debug.Log("EEDBSync.ParseJson.Failed to deserialize: " + e.Message + "\n\nJSON Data: \n" + json);
        }

        if (root == null) {
            return false;
        }

        string earliestSyncChangeReceived = string.Empty;

        if (root.ContainsKey("_info")) {
            try {
                Dictionary<string, object> info = (Dictionary<string, object>)root["_info"];
                if (info.ContainsKey("sync_time")) {
                    earliestSyncChangeReceived = info["sync_time"].ToString();
                }
            }
            catch (System.Exception e) { 
                Debug.Log("EEDBSync.ParseJson.Failed to pull out sync time from JSON, will be set to fallback.: " + e.Message);
            }
        }

        // Order of preference for the stored time: _info.sync_time, then the fallback (the
        // last-modified header from OnDownloadComplete). If both are empty, SetLastSyncTime keeps
        // the old value.
        if (earliestSyncChangeReceived.Length == 0)
        {
            earliestSyncChangeReceived = fallback_synctime;
        }

        //If the JSON response has the key of a model
        foreach (KeyValuePair<string, object> kvp in root)
        {
            if (kvp.Key != null && kvp.Value != null)
            {
                ModelToClassMapping foundMapping = null;

                // If a server name is listed twice, the first mapping wins.
                foreach (ModelToClassMapping mapping in map)
                {
                    if (mapping != null && mapping.serverModelName == kvp.Key)
                    {
                        foundMapping = mapping;
                        break;
                    }
                }

                //Check if thats the table we want
                if (foundMapping != null)
                {
                    Debug.Log("EEDBSync.ParseJson: Attempting to parse: "+foundMapping.serverModelName + " into "+foundMapping.className);

                    try {
                        //no changes for this table
                        if (kvp.Value.GetType() == typeof(object[]))
                        {
                            HandleIndividualSyncCompleted(kvp.Key);

                            continue;
                        }
                        
                        Dictionary<string, object>[] rows = (Dictionary<string, object>[])kvp.Value;
                        Debug.Log("EEDBSync.ParseJson: "+foundMapping.className+" object count: "+rows.Length);

                        for (int i = 0; i < rows.Length; ++i)
                        {
                            // Rows are written one at a time, so rows before a failing one stay
                            // written.
                            object record = DictionaryToField(rows[i], Type.GetType(foundMapping.className));
                            decoder.UpdateOrInsert(record);
                        }

                        // The time is stored only after every row of the table succeeded, so a
                        // failed table is asked for again from its previous time.
                        SetLastSyncTime(kvp.Key, earliestSyncChangeReceived);
                    }
                    catch (Exception e) {
                        Debug.Log("EEDBSync.ParseJson.Failed to serialize the field: " + e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : string.Empty));
                        success = false;
                    }

                    if (success)
                    {
                        HandleIndividualSyncCompleted(kvp.Key);
                    }
                    else
                    {
                        // One failed table ends the loop and leaves later tables in this response
                        // unprocessed. Tables handled earlier keep their rows and new times.
                        break;
                    }
                }
            }
        }
        return success;
    }


    void OnDownloadComplete(object downloadedObject, string url, Dictionary<string, string> responseHeaders)
    {
        if (downloadedObject == null)
        {
            OnDownloadFailed("Object returned from downloader is null", url);
            return;
        }

        // Only a string payload is accepted; anything else counts as a failed attempt and spends a
        // retry.
        if (downloadedObject.GetType() != typeof(string))
        {
            OnDownloadFailed("Expected String Download from server", url);
            return;
        }

        string json = downloadedObject.ToString();

		string modTime = string.Empty;

		try{
			if(responseHeaders != null){
				// Dictionary indexing throws when the header is absent; the catch leaves modTime
				// empty.
				modTime = responseHeaders["X-Cms-Last-Modified"];
			}
		}
		catch(Exception e){
			Debug.Log("EEDBSync.Response Header Key Doesn't Exist: " + e.Message);
		}

		// Success advances to the next mapped table; failure goes through OnDownloadFailed, which
		// may request this same table again.
		bool success = Process_JSON(json, modTime); 

        if(success)
            SyncNext();
        else
            OnDownloadFailed("Failed to process server response", url);
    }

    void OnDownloadFailed(string msg, string url)
    {
        Debug.LogWarning("EEDBSync.OnDownloadFailed: " + msg);
        HandleIndividualSyncFailed(serverModelName);
        //only continue if fail retries specified
        failRetryCounter--;
        // When retries run out, the run is aborted and lastSyncSuccessful stays false.
        if(failRetryCounter <= 0)
        {
            StopSync();
        }
        else
        {
            ResyncCurrent();
        }
    }
    #endregion

    #region API Functions
    public static void SyncRequest()
    {
        if (instance != null)
        {
            instance.PerformSyncRequest();
        }
    }

    /// <summary>
    /// Parses a supplied body outside the download sequence: no fallback time, no retries, and
    /// currentMapIndex is untouched, so Syncing stays false.
    /// </summary>
    public static void SyncFromJSON(string json)
    {
        if (instance != null)
        {
            instance.HandleOverallSyncStarted();
            if (instance.Process_JSON(json))
                instance.HandleOverallSyncCompleted();
            else
                instance.HandleOverallSyncAborted();
            
        }
    }

    private void PerformSyncRequest()
    {
        // A run already in progress is left alone rather than restarted.
        if(currentMapIndex != -1){
            return;
        }
        
        failRetryCounter = failRetryAttempts;

        HandleOverallSyncStarted(); // analytics

        lastSyncSuccessful = false;

        // SyncNext pre-increments, so starting from -1 requests map[0] first.
        currentMapIndex = -1;
        
        //sync the first one
        SyncNext();
    }

    void StopSync(){
        
        if(currentMapIndex != -1) {
            HandleOverallSyncAborted(); // analytics
        }
        
        currentMapIndex = -1;
    }
    #endregion

    #region Downloader
    /// <summary>
    /// Detaching before the swap also clears the listenersRegistered guard, so the new downloader's
    /// events do get subscribed.
    /// </summary>
    public void SwitchDownloader(IDownloader toDownloader)
    {
        unregisterListeners();
        downloader = toDownloader;
        registerListeners();
    }
    #endregion


    #region Flow
    #region Sync Dates
    static string GetLastSyncTime(string forTableName)
    {
        // Keys have the form sync.<serverModelName>.lastsync; a missing key yields an empty after
        // parameter in the request URL.
        string key = "sync." + forTableName + ".lastsync";
        string val = PlayerPrefs.GetString(key, string.Empty);

		// In the editor this ignores every stored time for requests without deleting it.
		if (Application.isEditor && instance.editorShouldResyncAll) {
			val = string.Empty;
		}
	   
		return val;
    }

    static void SetLastSyncTime(string forTableName, string withTime)
    {
        // An empty time never overwrites a stored one.
        if (withTime != string.Empty)
        {
            string key = "sync." + forTableName + ".lastsync";
            PlayerPrefs.SetString(key, withTime);
            PlayerPrefs.Save();
        }
    }

    static void ResetLastSyncTime(string forTableName)
    {
        string key = "sync." + forTableName + ".lastsync";
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }

    public static void ResetAllLastSyncTimes()
    {
        Debug.Log("EEDBSync.ResetAllLastSyncTimes");
        
        if (instance != null)
        {
            // Deletes the stored time for each non-null mapping; does nothing when no instance is
            // found.
            foreach (ModelToClassMapping mapping in instance.map)
            {
                if (mapping != null)
                {
                    Debug.Log("EEDBSync.Reseting for " + mapping.serverModelName);
                    ResetLastSyncTime(mapping.serverModelName);
                }
            }
        }
    }
    #endregion
    void ResyncCurrent()
    {
        // Steps back one so SyncNext's increment lands on the same index and the current table is
        // requested again.
        currentMapIndex--;
        SyncNext();
    }

    void SyncNext()
    {
        // Passing the last index ends the run: the index returns to -1, the run is marked
        // successful and Completed fires. With an empty map, the first call completes at once.
        currentMapIndex++;
        if (currentMapIndex < map.Length)
        {
            SyncModelToClassMapping(map[currentMapIndex]);
        }
        else
        {
            currentMapIndex = -1;
            lastSyncSuccessful = true;
            HandleOverallSyncCompleted();
        }
    }
#endregion

    #region Actual Implementation
    void SyncModelToClassMapping(ModelToClassMapping toSync) {
        if (toSync != null) {

            serverModelName = toSync.serverModelName;

            if (downloader != null) {

                string tableName = toSync.serverModelName;
                string lastsync = GetLastSyncTime(tableName);
                string syncInfo = EEVersion.GenerateEEDBSyncAppendString();
                string cacheBust = Time.realtimeSinceStartup.ToString();

				// For table items with no stored time this is syncURL + "items/sync.json?after=&"
				// + the version string + "&b=" + seconds since startup + appendURL; the changing b
				// value gives each request a distinct URL.
				string byURL = string.Format("{0}{1}/sync.json?after={2}&{3}&b={4}{5}"
				                             , syncURL, tableName, lastsync
				                             , syncInfo, cacheBust, appendURL);

                HandleIndividualSyncStarted(toSync.serverModelName);
                downloader.Download(byURL);
            }
        }
    }


    /// <summary>
    /// Creates the record with its parameterless constructor, then copies each row value into the
    /// public instance property whose name matches the key exactly. Returns null when the type is
    /// null or cannot be created.
    /// </summary>
    object DictionaryToField(Dictionary<string, object> row, Type model) {

        //used to create our model from a dictionary object
        object record = null;
        try {
            record = Activator.CreateInstance(model);
        }
        catch (System.Exception e) {
            if (model != null) {
                Debug.LogWarning("EEDBSync.DictionaryToField: Failed to create an instance of " + model.ToString() + ". " + e.Message);
            } 
            else {
                Debug.LogWarning("EEDBSync.DictionaryToField: Local model type is null. " + e.Message);
            }

            return null;
        }
        
        //FIELDS BY REFLECTION
        if (row != null && record != null) {
            //loop through all the fields returned, set them on the new class
            
            foreach (string key in row.Keys) {

                // Keys without a matching property are ignored; fields are never set, only
                // properties.
                PropertyInfo p = record.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                if (p != null) {
                    try {
                        if (row[key] != null) {
                            // Convert.ChangeType turns the deserialized value into the property's
                            // type, for example a number into an int. A failed conversion is
                            // logged and the property is left as it was while the rest of the row
                            // is still applied.
                            p.SetValue(record, Convert.ChangeType(row[key], p.PropertyType), null);
                        }
                        else {
                            p.SetValue(record, null, null);
                        }
                    }
                    catch (Exception e) {
                        Debug.LogError("EEDBSync.DictionaryToField.Exception: " + e);
                        Debug.Log("EEDBSync.DictionaryToField: " + key + " | " + row[key]);
                    }
                    
                }
            }
        }
        return record;
    }
    #endregion
}
