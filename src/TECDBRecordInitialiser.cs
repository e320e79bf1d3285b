/*
 * Sets up the local database tables for the record types. InitLogic finds the SimpleSQLManager in
 * the scene and wraps it in EESimpleSQLDBInterface. It then gives that interface to each record
 * type and migrates that type's table. ResetDBLogic recreates every table and resets the sync
 * times. It then loads the preloaded JSON data, once per initialiser instance.
 */
using UnityEngine;

public class TECDBRecordInitialiser : EEDBRecordInitialiserInterface 
{
	public TextAsset PreloadedData;

	public TECDBRecordInitialiser (TextAsset withPreloadedData) : base()
	{
		PreloadedData = withPreloadedData;
	}
	
	protected override void InitLogic()
	{
		// FindObjectOfType can return null when no manager is in the scene; the warning below logs
		// whether one was found.
		SimpleSQL.SimpleSQLManager simpleSQLMan = 
			UnityEngine.Object.FindObjectOfType(typeof(SimpleSQL.SimpleSQLManager)) as SimpleSQL.SimpleSQLManager;
		
		EESimpleSQLDBInterface dbMan = new EESimpleSQLDBInterface(simpleSQLMan);

		Debug.LogWarning("TECDBRecordInitialiser.InitLogic: " + (simpleSQLMan != null));

		// Each record type's manager is assigned before DBTableMigrate is called on that type.
		EEDBRecord<ZALDEFENDataSetRecord>	.dbManager = dbMan;
		EEDBRecord<ZALDEFENDataSetRecord>	.DBTableMigrate();

		EEDBRecord<CubeDataRecord>.dbManager = dbMan;
		EEDBRecord<CubeDataRecord>.DBTableMigrate();

		EEDBRecord<ZALDEFENNews>				.dbManager = dbMan;
		EEDBRecord<ZALDEFENVenues>			.dbManager = dbMan;
		EEDBRecord<ZALDEFENCaseStudies>		.dbManager = dbMan;
		EEDBRecord<ZALDEFENPartner>			.dbManager = dbMan;
		EEDBRecord<ZALDEFENFeature>			.dbManager = dbMan;
		EEDBRecord<ZALDEFENMap>				.dbManager = dbMan;
		EEDBRecord<ZALDEFENMap_Button>		.dbManager = dbMan;
		EEDBRecord<ZALDEFENEvent>			.dbManager = dbMan;
		EEDBRecord<ZALDEFENApp>				.dbManager = dbMan;
		EEDBRecord<ZALDEFENVideo>			.dbManager = dbMan;
		EEDBRecord<URLRecord>			.dbManager = dbMan;
		EEDBRecord<ZALDEFENArticleRecord>	.dbManager = dbMan;

		EEDBRecord<ZALDEFENApp>				.DBTableMigrate();
		EEDBRecord<ZALDEFENNews>				.DBTableMigrate();
		EEDBRecord<ZALDEFENVenues>			.DBTableMigrate();
		EEDBRecord<ZALDEFENCaseStudies>		.DBTableMigrate();
		EEDBRecord<ZALDEFENPartner>			.DBTableMigrate();
		EEDBRecord<ZALDEFENFeature>			.DBTableMigrate();
		EEDBRecord<ZALDEFENMap>				.DBTableMigrate();
		EEDBRecord<ZALDEFENMap_Button>		.DBTableMigrate();
		EEDBRecord<ZALDEFENEvent>			.DBTableMigrate();
		EEDBRecord<ZALDEFENVideo>			.DBTableMigrate();
		EEDBRecord<URLRecord>			.DBTableMigrate();
		EEDBRecord<ZALDEFENArticleRecord>	.DBTableMigrate();
	}

	/// <summary>
	/// Both version numbers are ignored; the tables are recreated for any version change.
	/// </summary>
	protected override void ResetDBLogic(int currentDBVersion, int newDBVersion)
	{
		Debug.Log("ResetDBLogic");

		// Recreate all tables
		EEDBRecord<ZALDEFENDataSetRecord>	.DBTableCreate();
		EEDBRecord<ZALDEFENNews>				.DBTableCreate();
		EEDBRecord<ZALDEFENVenues>			.DBTableCreate();
		EEDBRecord<ZALDEFENCaseStudies>		.DBTableCreate();
		EEDBRecord<ZALDEFENPartner>			.DBTableCreate();
		EEDBRecord<ZALDEFENMap>				.DBTableCreate();
		EEDBRecord<ZALDEFENMap_Button>		.DBTableCreate();
		EEDBRecord<ZALDEFENFeature>			.DBTableCreate();
		EEDBRecord<ZALDEFENEvent>			.DBTableCreate();
		EEDBRecord<ZALDEFENApp>				.DBTableCreate();
		EEDBRecord<ZALDEFENVideo>			.DBTableCreate();
		EEDBRecord<URLRecord>			.DBTableCreate();
		EEDBRecord<ZALDEFENArticleRecord>	.DBTableCreate();

		EEDBRecord<CubeDataRecord>.DBTableCreate();

		// Resetting the sync times makes the next sync treat every table as never synced, which
		// matches the freshly recreated empty tables.
		EEDBSync.ResetAllLastSyncTimes();

		// Parse in some preloaded data if found
		if(PreloadedData != null)
		{
			Debug.Log("TECDBRecordInitialiser.Attempting to parse preloaded data");
			
			EEDBSync.SyncFromJSON(PreloadedData.text);
			
			Debug.Log("TECDBRecordInitialiser.Parsed preloaded data");
			
			// Clearing the reference makes a later reset on this instance skip the preloaded data.
			PreloadedData = null;
		}
	}
}
