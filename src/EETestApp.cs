/*
 * Prepares the test database and then runs the record and sync tests when the app wakes. It also
 * supplies the record types and a fake downloader that those tests use. Awake hands the schema
 * version to the initialiser. The initialiser's InitLogic binds both record types to one SimpleSQL
 * interface and migrates their tables, and its ResetDBLogic creates the tables afresh. The mock
 * downloader answers every request at once from a table of JSON strings, keyed by the first path
 * segment after a base URL, and raises its completion event before Download returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleSQL;
using JsonFx.Json;

public class EETestApp : MonoBehaviour
{
	private int CurrentDBVersion { get { return 1; } }

	private void Awake()
	{
		EETestDBRecordInitialiser initialiser = new EETestDBRecordInitialiser();
		// The database is prepared before the runner starts, so the tests run against tables that
		// are already in place.
		initialiser.InitDB(CurrentDBVersion, "dbversion");
		
		EENUnitLiteUnityRunner.RunTests(new System.Type[] {typeof(EEDBSyncTest), typeof(EEDBRecordTest)}, null);
	}

	void OnEnable()
	{
	}
}

// DB handling

public class EETestDBRecordInitialiser : EEDBRecordInitialiserInterface
{
	protected override void InitLogic()
	{
		// The as-cast leaves dbManager null when the scene holds no SimpleSQLManager.
		SimpleSQLManager dbManager = UnityEngine.Object.FindObjectOfType(typeof(SimpleSQLManager)) as SimpleSQLManager;
		EESimpleSQLDBInterface sqlDB = new EESimpleSQLDBInterface(dbManager);
		
		// Both record types share the one database interface, and it is assigned before the
		// migrate calls below.
		EEDBRecord<EETestRecordArbitrary>.dbManager = sqlDB;
		EEDBRecord<EETestRecordBoring>.dbManager = sqlDB;

		EEDBRecord<EETestRecordArbitrary>.DBTableMigrate();
		EEDBRecord<EETestRecordBoring>.DBTableMigrate();
	}

	protected override void ResetDBLogic(int currentDBVersion, int newDBVersion)
	{
		EEDBRecord<EETestRecordArbitrary>.DBTableCreate();
		EEDBRecord<EETestRecordBoring>.DBTableCreate();
	}
}

// DB Record

public class EETestRecordArbitrary : EEDBRecord<EETestRecordArbitrary>
{
	public string arbitraryStringField { get; set; }
	public float arbitraryFloatField { get; set; }
	public int arbitraryIntField { get; set; }
	public DateTime arbitraryDateTimeField { get; set; }
}

// DB Record that's got all basic types

public class EETestRecordBoring : EEDBRecord<EETestRecordBoring>
{	
	public string boringStringField { get; set; }
	public float boringFloatField { get; set; }
	public int boringIntField { get; set; }
	public DateTime boringDateTimeField { get; set; }

	/// <summary>
	/// This value is derived from the stored float, so -2.5 gives 2.5, and the attribute keeps it
	/// out of the table columns.
	/// </summary>
	[IgnoreAttribute]
	public float AbsolutelyBoringFloatField { get { return Math.Abs(boringFloatField); } }
}

// Download"manager" to over-ride the base manager and return canned results
public class SyncTestMockDownloader : IDownloader
{
	private object fakeOutput = null;
	private Dictionary<string, string> responseHeaders;
	public Dictionary<string, string> mockJSONTable = new Dictionary<string, string>();
	private string baseURL = string.Empty;

	public override event IDownloader.DownloadComplete OnDownloadCompleteEvent;
	public override event IDownloader.DownloadFailed OnDownloadFailedEvent;

	public override void Download(string url)
	{
		// Strip any pars not part of our standard spec.
		string key = url;
		// With baseURL B and url B + "items/3", the text after B is "items/3", and cutting at the
		// first slash leaves "items". While baseURL is still empty, IndexOf finds it at 0, so the
		// key becomes the url up to its first slash.
		int index = url.IndexOf(baseURL);
		if (index != -1)
		{
			key = url.Substring(index + baseURL.Length);
			index = key.IndexOf("/");

			if (index != -1)
				key = key.Remove(index);
		}

		DetermineFakeOutput(key);

		// The event fires synchronously and reports baseURL rather than the requested url.
		FakeDownloadComplete();
	}

	public override float PollDownloadProgress()
	{
		throw new System.NotImplementedException();
	}
	public override float PollDownloadSize()
	{
		throw new System.NotImplementedException();
	}

	public void SetTestData(Dictionary<string, string> withJSONTable, string withURL, Dictionary<string, string> withResponseHeaders = null)
	{
		mockJSONTable = withJSONTable;
		baseURL = withURL;
		responseHeaders = withResponseHeaders;
	}

	public void FakeDownloadComplete()
	{
		HandleDownloadCompleteEvent(fakeOutput, baseURL, responseHeaders);
	}

	protected void HandleDownloadCompleteEvent(object downloadedObject, string url, Dictionary<string, string> responseHeaders)
	{
		if (OnDownloadCompleteEvent != null)
		{
			OnDownloadCompleteEvent(downloadedObject, url, responseHeaders);
		}
	}

	protected void HandleDownloadFailedEvent(string msg, string url)
	{
		if (OnDownloadFailedEvent != null)
		{
			OnDownloadFailedEvent(msg, url);
		}
	}

	private void DetermineFakeOutput(string forKey)
	{
		if (!string.IsNullOrEmpty(forKey) && mockJSONTable.ContainsKey(forKey))
		{
			fakeOutput = mockJSONTable[forKey];
		}
		else
		{
			// Unknown or empty keys get null or "DUMMYDATA" with even odds, because the integer
			// Range excludes its upper bound and so returns only 0 or 1.
			if (UnityEngine.Random.Range(0, 2) > 0)
			{
				fakeOutput = null;
			}
			else
			{
				fakeOutput = "DUMMYDATA";
			}
		}
	}
}
