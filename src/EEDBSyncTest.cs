using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Tests the EEDBSync behaviour, the translation of raw downloaded data to DB data + event system firing
/// 
/// THIS IS NOT FOR TESTING REAL CLASSES 
/// It uses custom stub test classes in order to make sure that the sync testing is not dependant upon the other projects
/// Changes to stub classes should not have any impact on the EEDBSync testing
/// 
/// </summary>
[TestFixture, RequireComponent(typeof(EEDBSync))]
public class EEDBSyncTest : MonoBehaviour
{
	private string DummyURL 
	{ 
		get { return "http://DummyURL.com/"; } 
	}
	
	// Map for syncing things up
	private EEDBSync.ModelToClassMapping[] failTestMap = new EEDBSync.ModelToClassMapping[]
	{
		new EEDBSync.ModelToClassMapping("arbitrary", "EETestRecordArbitrary"),
		new EEDBSync.ModelToClassMapping("notAClass", "NotAnExistingClass"),
		new EEDBSync.ModelToClassMapping("fail", "EETestRecordArbitrary")
	};
	
	// Second Map for fail testing...
	private EEDBSync.ModelToClassMapping[] failTestMap2 = new EEDBSync.ModelToClassMapping[]
	{
		new EEDBSync.ModelToClassMapping("fail", "EETestRecordArbitrary"),
		new EEDBSync.ModelToClassMapping("arbitrary", "EETestRecordArbitrary"),
		new EEDBSync.ModelToClassMapping("notAClass", "NotAnExistingClass")
	};

	private EEDBSync.ModelToClassMapping[] testMap = new EEDBSync.ModelToClassMapping[] 
	{
		new EEDBSync.ModelToClassMapping("arbitrary", "EETestRecordArbitrary"),
		new EEDBSync.ModelToClassMapping("boring", "EETestRecordBoring")
	};
	
	#region Test cases for validation
	int totalSyncsPerformed = 0;
	int totalSyncsCompleted = 0;
	int totalSyncsFailed = 0;
	bool overallSyncCompleted = false;
	#endregion
	
	private EEDBSync syncer;
	private SyncTestMockDownloader syncTestMockDownloader;
	
	[SetUp]
	public void InitTester ()
	{
		// Sync comes from the GameObject this class is attached to.
		syncer = FindObjectOfType(typeof(EEDBSync)) as EEDBSync;
		
		// Just incase we have a real downloader already on the testing gameobject.....
		syncTestMockDownloader = (FindObjectOfType(typeof(SyncTestMockDownloader))) as SyncTestMockDownloader;
		if (syncTestMockDownloader == null) 
		{ 
			// We need to initialise a mock downloader. No need to check for an existing component.
			// It'll overwrite it anway.
			GameObject dl = new GameObject("MockDownloader", typeof(SyncTestMockDownloader));
			dl.name = dl.name; // If we don't name ourselves, unity will just drop our 'name' as it's null.
			syncTestMockDownloader = (FindObjectOfType(typeof(SyncTestMockDownloader))) as SyncTestMockDownloader;
		} 
		
		// only if we completely forget...
		syncer.SwitchDownloader(syncTestMockDownloader);
		syncer.syncURL = DummyURL;
		
		// DB Manager setup, so we don't create it on every manager_[SQL] call. Translate SimpleSQLManager to a usable DBInterface.
		SimpleSQL.SimpleSQLManager dbManager = FindObjectOfType(typeof(SimpleSQL.SimpleSQLManager)) as SimpleSQL.SimpleSQLManager;
		EESimpleSQLDBInterface dbMgr = new EESimpleSQLDBInterface(dbManager);
		EEDBRecord<EETestRecordArbitrary>.dbManager = dbMgr;
		EEDBRecord<EETestRecordBoring>.dbManager = dbMgr;
		EEDBRecord<EETestRecordArbitrary>.DBTableCreate();
		EEDBRecord<EETestRecordBoring>.DBTableCreate();
	
		ResetSyncListeners();
		RegisterListeners();
	}
	
	[TearDown]
	public void WindUpTester() {
		UnregisterListeners();
	}
	
	
	[Test]
	public void EEDBSyncTest_RecordTest()
	{
		EETestRecordBoring record = new EETestRecordBoring();
		record.id = 1; record.boringIntField = 10;
		record.Save();
		
		record.id = 99; record.boringIntField = -99;
		record.Save();

		record = EEDBRecord<EETestRecordBoring>.Find(1);
		Assert.That (!(record == null), Is.EqualTo(true), "PreDL: Have record id: 1.");
		Assert.That(record.boringIntField, Is.EqualTo(10), "PreDL: That t(" + record.id + ").boringIntField is correct.");
		
		record = EEDBRecord<EETestRecordBoring>.Find(99);
		Assert.That (!(record == null), Is.EqualTo(true), "PreDL: Have record id: 99.");
		Assert.That(record.boringIntField, Is.EqualTo(-99), "PreDL: That t(" + record.id + ").boringIntField is correct.");
		
		record = EEDBRecord<EETestRecordBoring>.Find(2);
		Assert.That (!(record == null), Is.EqualTo(false), "PreDL: Should not have record id: 2.");
		
		// Mandate Syncing patterns.
		Dictionary<string, string> downloadData = new Dictionary<string, string>();
		downloadData.Add("boring", 
				"{\"boring\":[{\"id\":1,\t\t\"boringIntField\":3}" + 
				",{\"id\":2,\t\t\"boringIntField\":57}" +
				",{\"id\":99,\t\"boringIntField\":1, \"deleted\":true}" +
				"]}");
		downloadData.Add("arbitrary", 
						 "{\"arbitrary\":[{\"id\":1}]}");
		downloadData.Add("nonexistent",
						 "{\"nonexistent\":[{\"id\":1}]}");
		
		syncTestMockDownloader.SetTestData (downloadData, DummyURL);
		syncer.map = testMap;
		EEDBSync.SyncRequest();               // SyncTestMockDownloader shortcuts the command chain just for an easier callback.
		
		// ## We should now have a successful sync having been performed.
		record = EEDBRecord<EETestRecordBoring>.Find(1);
		Assert.That (!(record == null), Is.EqualTo(true), "PostDL: Have the preexisting record 1.");
		Assert.That(record.boringIntField, Is.EqualTo(3), "PostDL: That t(" + record.id + ").boringIntField is correct.");
		
		record = EEDBRecord<EETestRecordBoring>.Find(2);
		Assert.That (!(record == null), Is.EqualTo(true), "PostDL: Have new record 2.");
		Assert.That(record.boringIntField, Is.EqualTo(57), "PostDL: That t(" + record.id + ").boringIntField is correct.");
		
		record = EEDBRecord<EETestRecordBoring>.Find(99);
		Assert.That (!(record == null), Is.EqualTo(false), "PostDL: Should not have deleted record id: 99.");
		
		PerformSyncAsserts(syncer.map.Length, syncer.map.Length, 0, true);
	}
	
	/// <summary>
	/// To test the retry mechnaism, we need to provide failure conditions to the syncer
	/// We can do this via a map with a bad class definition (class that doesn't exist, or where class T.Save() has been overwritten with a fail method)
	/// so we need 2 tests: passes - consistent - fail
	/// 					fail - consistent - passes
	/// </summary>
	[Test]
	public void EEDBSyncTest_FailTest() 
	{
		syncer.map = this.failTestMap;
		syncer.failRetryAttempts = 0;
		
		Dictionary<string, string> downloadData = new Dictionary<string, string>();
		downloadData.Add("arbitrary", "{\"arbitrary\":[{\"id\":1}]}");
		downloadData.Add("notAClass", "{\"notAClass\":[{\"id\":1}]}");
		downloadData.Add("fail", "RUBBISHDATA");
		
		// Stick with the default mock data URL. 
		syncTestMockDownloader.SetTestData(downloadData, DummyURL);
		
		// Should run the sync without any retry attempts. failTestMap starts with 2 passes
		EEDBSync.SyncRequest();
		PerformSyncAsserts(3, 2, 1, false, "FailTest1: ");
		
		ResetSyncListeners();
		
		syncer.failRetryAttempts = 3;
		EEDBSync.SyncRequest();
		PerformSyncAsserts(5, 2, 3, false, "FailTest2: ");
		
		ResetSyncListeners();
		
		syncer.map = this.failTestMap2;
		syncer.failRetryAttempts = 2;
		EEDBSync.SyncRequest();
		PerformSyncAsserts(2, 0, 2, false, "FailTest3: ");
	}
		
	void PerformSyncAsserts(int expectedPerformedSyncs, int expectedPassedSyncs, int expectedFailedSyncs, bool expectedOverallCompletionStatus, string testName = "")
	{
		Assert.That (totalSyncsPerformed, Is.EqualTo(expectedPerformedSyncs), testName + "Performed syncs.");
		Assert.That (totalSyncsCompleted, Is.EqualTo(expectedPassedSyncs), testName + "Passed syncs.");
		Assert.That (totalSyncsFailed, Is.EqualTo(expectedFailedSyncs), testName + "Failed syncs.");
		Assert.That (overallSyncCompleted, Is.EqualTo(expectedOverallCompletionStatus), testName + "Overall Sync completed.");
	}
		
	void OnOverallSyncStarted ()
	{
	}
	
	void OnOverallSyncCompleted ()
	{
		overallSyncCompleted = true;
	}
	
	void OnIndividualSyncStarted (string withTable)
	{
		totalSyncsPerformed++;
	}
	
	void OnIndividualSyncCompleted (string withTable)
	{
		totalSyncsCompleted++;
	}
	
	void OnIndividualSyncFailed (string withTable)
	{
		totalSyncsFailed++;
	}
	
	void RegisterListeners ()
	{
		EEDBSync.IndividualSyncCompletedEvent += new EEDBSync.IndividualSyncProgress (OnIndividualSyncCompleted);
		EEDBSync.IndividualSyncFailedEvent += new EEDBSync.IndividualSyncProgress (OnIndividualSyncFailed);
		EEDBSync.IndividualSyncStartedEvent += new EEDBSync.IndividualSyncProgress (OnIndividualSyncStarted);
		EEDBSync.OverallSyncCompletedEvent += new EEDBSync.OverallSyncDelegate (OnOverallSyncCompleted);
		EEDBSync.OverallSyncStartedEvent += new EEDBSync.OverallSyncDelegate (OnOverallSyncStarted);
	}
	
	void UnregisterListeners() 
	{
		EEDBSync.IndividualSyncCompletedEvent -= new EEDBSync.IndividualSyncProgress (OnIndividualSyncCompleted);
		EEDBSync.IndividualSyncFailedEvent -= new EEDBSync.IndividualSyncProgress (OnIndividualSyncFailed);
		EEDBSync.IndividualSyncStartedEvent -= new EEDBSync.IndividualSyncProgress (OnIndividualSyncStarted);
		EEDBSync.OverallSyncCompletedEvent -= new EEDBSync.OverallSyncDelegate (OnOverallSyncCompleted);
		EEDBSync.OverallSyncStartedEvent -= new EEDBSync.OverallSyncDelegate (OnOverallSyncStarted);
	}
	
	void ResetSyncListeners() 
	{
		totalSyncsCompleted = 0;
		totalSyncsPerformed = 0;
		totalSyncsFailed = 0;
		overallSyncCompleted = false;
	}
}
