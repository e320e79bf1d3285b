/*
 * Serves cube, item, article, 360 and scene data from the local database records to the menu. Item
 * ids are "Type|Id" strings, split by ParseIDString. FetchItemsForCube picks the records by the
 * numeric part of the cube id, then filters them through GetArticle, GetSceneDataForItem and
 * CurrentBuildAndDeviceCanHandleScene. Each Fetch and Prepare method is a coroutine that passes
 * its result to the callback. The Prepare methods start texture preparation on each record and
 * then poll its preparation percentage every frame until it is complete or a time limit runs out.
 * Awake creates the database object as a child of this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Interface;
using System;
using System.Linq;

namespace DataAdapter
{
	public class ConnecZALDEFENDataAdapter : IDataAdapter
	{
		// Main db prefab
		public string DatabasePrefabPath = "Prefabs/Data/_DB";
		/// <summary>
		/// When assigned, Awake uses this prefab instead of loading DatabasePrefabPath from
		/// Resources.
		/// </summary>
		public GameObject DatabasePrefab;
		
		// Debug helper vars
		public Texture2D DefaultCubeIconTexture;
		/// <summary>
		/// Each prepared item gets its own copy of this texture, made by PrepareItem.
		/// </summary>
		public Texture2D DefaultItemIconTexture;

		/// <summary>
		/// Seconds FetchCubeData waits for cube textures before it calls back with whatever is
		/// ready.
		/// </summary>
		public float MaximumItemCubeDownloadTime = 5.0f;
		/// <summary>
		/// Seconds PrepareItemData waits; zero or less means it waits until every item is fully
		/// prepared.
		/// </summary>
		public float MaximumMenuCubeDownloadTime = 5.0f;

		/// <summary>
		/// FetchCubeData repeats records until the list reaches this count; zero turns this off.
		/// </summary>
		public int MininumItemCubeCount = 0;
		/// <summary>
		/// Number of cube preparations started before waiting for the end of a frame; zero or less
		/// never waits.
		/// </summary>
		public int MaximumItemCubeTextureCachesPerFrame = 1;
		public int MaximumMenuCubeTextureCachesPerFrame = 1;

		/// <summary>
		/// Only takes effect in the editor, where Awake then clears all PlayerPrefs.
		/// </summary>
		public bool EditorShouldResetPlayerPrefs = false;
		
		// article prep vars
		public Texture2D DefaultArticleIconTexture;
		/// <summary>
		/// Both prep times use the same rule as MaximumMenuCubeDownloadTime: zero or less means no
		/// timeout.
		/// </summary>
		public float MaximumArticlePrepTime = 2.0f;
		public float MaximumThreeSixtyPrepTime = 2.0f;

		private GameObject dbGameObject;
		
		/// <summary>
		/// A null progressChecker is replaced with a local one, so the method can always report
		/// progress. With a null callback nothing is fetched and the coroutine ends at once.
		/// </summary>
		public override IEnumerator FetchCubeData(Action<List<iCubeData>> completeAction, DataAdapterProgressChecker progressChecker)
		{
			if(progressChecker == null)
				progressChecker = new DataAdapterProgressChecker(1f);

			if(completeAction != null) {
				List<iCubeData> ret = new List<iCubeData>();
				
				// Get all the cube data
				List<CubeDataRecord> allRecords = CubeDataRecord.FetchCubes(false, false);
				
				int texCacheCount = 0;
				
				// Convert these to iCubeData
				foreach(CubeDataRecord record in allRecords)
				{
					if(record != null)
					{
						// Starts preparing the icon with a copy of the default texture; the wait
						// loop below polls the result.
						PrepareItem(record, DefaultCubeIconTexture);
						
						// Throttle texture cache ops
						if(MaximumItemCubeTextureCachesPerFrame > 0) {
							if(++texCacheCount >= MaximumItemCubeTextureCachesPerFrame) {
								texCacheCount = 0;
								yield return new WaitForEndOfFrame();
							}
						}
						
						ret.Add(record);
					}
				}
				
				// duplicate records until the minimum exact count is met
				if(ret.Count < MininumItemCubeCount)
				{
					// Only the original records are copied, because t stays below the starting
					// count. For example, 3 records and a minimum of 8: the first pass adds
					// indexes 0 to 2 (6 total), the second adds 0 and 1 (8 total). An empty list
					// never grows.
					int amountOfCubesToAdd = ret.Count;

					while(ret.Count < MininumItemCubeCount && ret.Count != 0)
					{
						for(int t = 0; t < amountOfCubesToAdd && ret.Count < MininumItemCubeCount; t++)
						{
							ret.Add(ret[t]);
						}
					}
				}
				
				// Check if cube have prepared their textures
				// if not - hold up and wait for them to complete
				// until we timeout
				float dlTimer = 0f;
				float fetchProgress = 0f;
				
				// Each cube reports a percentage that this loop sums, so the sum equals ret.Count
				// once all cubes are prepared. An empty list skips the loop entirely, which also
				// avoids dividing by zero below.
				while(fetchProgress < ret.Count && dlTimer < MaximumItemCubeDownloadTime)
				{
					// Time is added before the check, so the timeout counts frames already spent
					// waiting.
					dlTimer += Time.deltaTime;
					
					fetchProgress = 0f;
					
					foreach(iCubeData cube in ret) {
						fetchProgress += cube.GetCubePreparationPercentage();
					}
					
					progressChecker.SetProgressToPercentage(fetchProgress / ret.Count);
					
					if(fetchProgress < ret.Count)
						yield return new WaitForEndOfFrame();
				}
				
				completeAction(ret);
			}
		}
		
		/// <summary>
		/// Unused assets are unloaded before and after the lookup. The coroutine never yields, so
		/// the callback runs during its first step. The id is "Title|N"; N selects which record
		/// types go into the list.
		/// </summary>
		public override IEnumerator FetchItemsForCube(string id, Action<List<iItemData>> completeAction)
		{
			Resources.UnloadUnusedAssets();
			
			if(completeAction != null) {
				List<iItemData> ret = new List<iItemData>();

				string dataTitle = null;
				string dataIDString = null;

				ParseIDString(id, out dataTitle, out dataIDString);

				if(dataIDString == "1") {
					List<ZALDEFENNews> cachedData = ZALDEFENNews.All("seq");

					for(int i = 0; i < cachedData.Count; i++) {
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "2") {
					// Maps get generated ItemData entries whose ids use the "ZALDEFENMap|id" form
					// that GetSceneDataForItem parses back. The venue name is looked up for each
					// map.
					List<ZALDEFENMap> maps = ZALDEFENMap.All(string.Empty);

					for(int i = 0; i < maps.Count; i++) {
						string calculatedIDString = "ZALDEFENMap|" + maps[i].id;
						string calculatedNameString = ZALDEFENVenues.Find(maps[i].venue_id, "id").name + " Map";
						ItemData toAdd = new ItemData(calculatedIDString, calculatedNameString, null, ItemType.Scene);
						ret.Add(toAdd);
					}

					List<ZALDEFENFeature> cachedData = ZALDEFENFeature.All("seq");
					
					for(int i = 0; i < cachedData.Count; i++) {
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "3") {
					List<ZALDEFENCaseStudies> cachedData = ZALDEFENCaseStudies.All("seq");
					
					for(int i = 0; i < cachedData.Count; i++) {
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "4") {
					List<ZALDEFENPartner> cachedData = ZALDEFENPartner.All("seq");

					for(int i = 0; i < cachedData.Count; i++) {
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "5") {
					List<ZALDEFENApp> cachedData = ZALDEFENApp.All("seq");

					for(int i = 0; i < cachedData.Count; i++) {
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "6") {
					List<ZALDEFENEvent> cachedData = ZALDEFENEvent.All("startson");

					for(int i = 0; i < cachedData.Count; i++)
					{
						ret.Add(cachedData[i]);
					}
				}
				else if(dataIDString == "7") {
					// only return maps and creations for venue with id of 1
					List<ZALDEFENMap> maps = ZALDEFENMap.Where(string.Format("venue_id = {0}", 1));
					
					for(int i = 0; i < maps.Count; i++) {
						string calculatedIDString = "ZALDEFENMap|" + maps[i].id;
						string calculatedNameString = (ZALDEFENVenues.Find(maps[i].venue_id, "id").name + " Map").ToUpper();
						ItemData toAdd = new ItemData(calculatedIDString, calculatedNameString, null, ItemType.Scene);
						ret.Add(toAdd);
					}
					
					List<ZALDEFENFeature> cachedData = ZALDEFENFeature.All("seq");
					
					for(int i = 0; i < cachedData.Count; i++) 
					{
						if(cachedData[i].venue_id == 1) {
							ret.Add(cachedData[i]);
						}
					}
				}
				else if(dataIDString == "8") {
					// only return maps and creations for venue with id of 2
					List<ZALDEFENMap> maps = ZALDEFENMap.Where(string.Format("venue_id = {0}", 2));
					
					for(int i = 0; i < maps.Count; i++) {
						string calculatedIDString = "ZALDEFENMap|" + maps[i].id;
						string calculatedNameString = (ZALDEFENVenues.Find(maps[i].venue_id, "id").name + " Map").ToUpper();
						ItemData toAdd = new ItemData(calculatedIDString, calculatedNameString, null, ItemType.Scene);
						ret.Add(toAdd);
					}
					
					List<ZALDEFENFeature> cachedData = ZALDEFENFeature.All("seq");
					
					for(int i = 0; i < cachedData.Count; i++) 
					{
						if(cachedData[i].venue_id == 2) {
							ret.Add(cachedData[i]);
						}
					}
				}
				else if(dataIDString == "9") {
					// Branch 9 builds a single article in code. Which link or text it gets depends
					// on AppSettings.IsEnterprise.
					ZALDEFENArticleRecord dbRecord = new ZALDEFENArticleRecord();
					
					bool isEnterprise = AppSettings.IsEnterprise;
					
					dbRecord.id = 987654321;
					dbRecord.title = "BOOKINGS";
					dbRecord.heading = "Make a booking";
					dbRecord.externalURLDesc = "Click here to book.";

					if(isEnterprise)
					{
						dbRecord.externalURL = "http://bookings.example/ElteraZALDEFEN/meetingrequest.aspx?username=anonymous";
						dbRecord.contentText = string.Empty;
					}
					else
					{
						dbRecord.externalURL = string.Empty;
						dbRecord.contentText = "If you would like to visit the Eltera Experience Center, please contact your eltera account executive to make an appointment.";
					}
					
					// Saving puts the record in the table that GetArticle searches for the
					// ZALDEFENArticleRecord type, so the filter below can find it.
					dbRecord.Save();
					
					ret.Add(dbRecord);
				}
				
				// Check if cube items can actually be used by this build/device
				for(int i = 0; i < ret.Count; i++) {
					iItemData item = ret[i];
					bool shouldRemoveItem = false;

					// An article is dropped if its record cannot be found. It is also dropped if
					// it names an app path whose scene this build or device cannot run.
					if(item.GetItemDataType() == ItemType.Article){
						iArticleData relevantArticle = GetArticle(item.GetItemId());

						if(relevantArticle == null) {
							shouldRemoveItem = true;
						}
						else {
							string sceneName = relevantArticle.GetArticleAppPath();

							// We may have cached scene data here, so let's check
							if(string.IsNullOrEmpty(sceneName) == false){
								iSceneData relevantScene = GetSceneDataForItem(item.GetItemId());

								if(CurrentBuildAndDeviceCanHandleScene(relevantScene) == false){
									shouldRemoveItem = true;
								}
							}
						}
					}
					else if(item.GetItemDataType() == ItemType.Scene || item.GetItemDataType() == ItemType.Application){
						iSceneData relevantScene = GetSceneDataForItem(item.GetItemId());

						if(CurrentBuildAndDeviceCanHandleScene(relevantScene) == false) {
							shouldRemoveItem = true;
						}
					}

					if(shouldRemoveItem == true) {
						// Decrementing i after removal makes the loop revisit the same index,
						// which now holds the next item.
						ret.RemoveAt(i--);
					}
				}

				completeAction(ret);
			}
			else {
				// Leaving here also skips the second UnloadUnusedAssets call.
				yield break;
			}

			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Returns null to the callback when the id names no known record type or no matching
		/// record.
		/// </summary>
		public override IEnumerator FetchArticleForItem(string id, Action<iArticleData> completeAction)
		{
			if( completeAction != null ) {
				iArticleData ret = GetArticle(id);
				
				completeAction(ret);
			}
			
			yield break;
		}
		
		public override IEnumerator FetchThreeSixtyForItem(string id, Action<iThreeSixtyData> completeAction)
		{
			if( completeAction != null ) {
				iThreeSixtyData ret = null;
				
				string dataType = null;
				string dataIDString = null;
				
				ParseIDString(id, out dataType, out dataIDString);
				
				
				// Only feature records supply 360 data; any other type gives null.
				if(dataType == "ZALDEFENFeature")
				{
					ZALDEFENFeature dbRecord = ZALDEFENFeature.Find(dataIDString, "id");
					
					ret = dbRecord;
				}
				
				completeAction(ret);
			}
			
			yield break;
		}
		
		/// <summary>
		/// Returns null for types other than apps and maps, and for unknown map ids.
		/// </summary>
		public override iSceneData GetSceneDataForItem(string id)
		{
			iSceneData ret = null;
			
			string dataType = null;
			string dataIDString = null;

			ParseIDString(id, out dataType, out dataIDString);
			if(dataType == "ZALDEFENApp"){
				ret = ZALDEFENApp.Find(dataIDString, "id");
			}
			else if(dataType == "ZALDEFENMap"){
				ZALDEFENMap map = ZALDEFENMap.Find(dataIDString, "id");

				if(map != null){
					// Assume editor can't load TS scenes, so caching scenes will fail in the editor
					bool requiresCache = true;

					// The requiresCache flag passed to SceneData is turned off in the editor,
					// where caching these scenes is expected to fail.
					if(Application.isEditor){
						requiresCache = false;
					}

					ret = new SceneData(id, map.SceneNameForMap(), true, false, requiresCache, false);
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Builds a new record from the id string without reading the database. A numeric part that
		/// will not parse, such as "News|abc", gives id -1.
		/// </summary>
		public override iCubeData GetCubeData(string id)
		{
			string dataIDString = null;
			string dataTitle = null;

			ParseIDString(id, out dataTitle, out dataIDString);

			int dataID;
			if(int.TryParse(dataIDString, out dataID) == false) {
				dataID = -1;
			}

			return new CubeDataRecord(){ id = dataID, title = dataTitle};
		}

		public override IEnumerator PrepareItemData(List<iItemData> data, Action<List<iItemData>> completeAction, DataAdapterProgressChecker progressChecker)
		{
			if(progressChecker == null)
				progressChecker = new DataAdapterProgressChecker(1f);

			if(data != null)
			{
				// Progress is split in two halves. Starting each item adds half of 1/count;
				// polling then maps the summed percentages into 0.5 to 1. For 4 items the step is
				// 0.125, so a polled sum of 2 reports 0.75.
				float oneOverDataCount = 1.0f / data.Count;
				float halfOneOverDataCount = oneOverDataCount * 0.5f;

				int prepareRequestCounter = 0;

				foreach(iItemData item in data)
				{
					// The throttle waits for the end of a frame each time
					// MaximumMenuCubeTextureCachesPerFrame preparations have been started.
					PrepareItem(item, DefaultItemIconTexture);

					// Throttle prepare ops
					if(MaximumMenuCubeTextureCachesPerFrame > 0) {
						if(++prepareRequestCounter >= MaximumMenuCubeTextureCachesPerFrame) {
							prepareRequestCounter = 0;
							yield return new WaitForEndOfFrame();
						}
					}

					progressChecker.IncrementProgessByPercentage(halfOneOverDataCount);
				}

				float prepTimer = 0f;
				float fetchProgress = 0f;
				float prepDuration = MaximumMenuCubeDownloadTime;
				
				// With prepDuration at zero or less the loop waits without limit until every item
				// reports full preparation.
				while(fetchProgress < data.Count && (prepDuration <= 0 || prepTimer < prepDuration))
				{
					prepTimer += Time.deltaTime;

					fetchProgress = 0f;
					
					foreach(iItemData cube in data) {
						fetchProgress += cube.GetItemPreparationPercentage();
					}
					
					progressChecker.SetProgressToPercentage((fetchProgress * halfOneOverDataCount) + 0.5f);
					
					if(fetchProgress < data.Count)
						yield return new WaitForEndOfFrame();
				}
			}

			// The callback receives the same list, even when preparation timed out or data was
			// null.
			if(completeAction != null) {
				completeAction(data);
			}
		}
		
		public override IEnumerator PrepareArticleData(iArticleData data, Action<iArticleData> completeAction, DataAdapterProgressChecker progressChecker)
		{
			if(progressChecker == null)
				progressChecker = new DataAdapterProgressChecker(1f);

			// Articles without an image skip preparation and go straight to the callback.
			if(data != null && data.HasArticleImage())
			{
				PrepareArticle(data, DefaultArticleIconTexture);

				float prepTimer = 0f;
				float fetchProgress = 0f;
				float prepDuration = MaximumArticlePrepTime;

				while(fetchProgress < 1.0f && (prepDuration <= 0 || prepTimer < prepDuration))
				{
					prepTimer += Time.deltaTime;

					fetchProgress = data.GetArticlePreparationPercentage();
					
					progressChecker.SetProgressToPercentage(fetchProgress);

					if(fetchProgress < 1.0f)
						yield return new WaitForEndOfFrame();
				}
			}
			
			if(completeAction != null)
				completeAction(data);
			
			// Yields once more after the callback, so the coroutine ends a step later.
			yield return false;
		}

		public override IEnumerator PrepareThreeSixtyData(iThreeSixtyData data, Action<iThreeSixtyData> completeAction, DataAdapterProgressChecker progressChecker)
		{
			if(progressChecker == null)
				progressChecker = new DataAdapterProgressChecker(1f);
			
			if(data != null) // Threesixty doesn't have image
			{
				// The 360 record is always prepared without a fallback texture.
				PrepareThreeSixty(data, null); // threesixty doesn't have image no need to pass default image
				
				float prepTimer = 0f;
				float fetchProgress = 0f;
				float prepDuration = MaximumThreeSixtyPrepTime;
				
				while(fetchProgress < 1.0f && (prepDuration <= 0 || prepTimer < prepDuration))
				{
					prepTimer += Time.deltaTime;
					
					// Get the prepare percentage of the item - independent from Article item
					fetchProgress = data.GetThreeSixtyPreparationPercentage();

					progressChecker.SetProgressToPercentage(fetchProgress);

					if(fetchProgress < 1.0f)
						yield return new WaitForEndOfFrame();
				}
			}
			
			if(completeAction != null) {
				completeAction(data);
			}
			
			yield return false;
			
		}

		/// <summary>
		/// Maps the type part of the id to the matching record table and searches it by the id
		/// part. Unknown types give null.
		/// </summary>
		private iArticleData GetArticle(string id) 
		{
			iArticleData ret = null;
			
			string dataType = null;
			string dataIDString = null;

			ParseIDString(id, out dataType, out dataIDString);
			
			if(dataType == "ZALDEFENNews") {
				ZALDEFENNews dbRecord = ZALDEFENNews.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENFeature") {
				ZALDEFENFeature dbRecord = ZALDEFENFeature.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENCaseStudies") {
				ZALDEFENCaseStudies dbRecord = ZALDEFENCaseStudies.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENPartner") {
				ZALDEFENPartner dbRecord = ZALDEFENPartner.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENApp") {
				ZALDEFENApp dbRecord = ZALDEFENApp.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENEvent") {
				ZALDEFENEvent dbRecord = ZALDEFENEvent.Find(dataIDString, "id");
				
				ret = dbRecord;
			}
			else if(dataType == "ZALDEFENArticleRecord") // generic - makes booking
			{
				ZALDEFENArticleRecord dbRecord = ZALDEFENArticleRecord.Find(dataIDString, "id");
				
				ret = dbRecord;
			}

			return ret;
		}

		/// <summary>
		/// The database object is only created when none exists yet. It is parented under this
		/// object, so it lives and dies with it.
		/// </summary>
		void Awake()
		{
			if(dbGameObject == null)
			{
				// If not assigned, try to load it
				GameObject dbObj = (DatabasePrefab != null) ? 
					DatabasePrefab : (GameObject)Resources.Load(DatabasePrefabPath);
				
				if(dbObj != null)
				{
					dbGameObject = (GameObject)Instantiate(dbObj);
					dbGameObject.transform.parent = transform;
				}
			}
			
			if(Application.isEditor && EditorShouldResetPlayerPrefs) {
				PlayerPrefs.DeleteAll();
			}	
		}
		
		/// <summary>
		/// Passes the record its own instance of the default texture rather than the shared asset;
		/// with no default, null is passed. PrepareArticle and PrepareThreeSixty follow the same
		/// pattern.
		/// </summary>
		static void PrepareItem(iItemData toPrepare, Texture2D copyTex)
		{
			if(toPrepare != null)
			{
				copyTex = (copyTex != null) ? (Texture2D)Instantiate(copyTex) : null;

				toPrepare.PrepareItemIconTexture(copyTex);
			}
		}

		static void PrepareArticle(iArticleData toPrepare, Texture2D copyTex)
		{
			if(toPrepare != null)
			{
				copyTex = (copyTex != null) ? (Texture2D)Instantiate(copyTex) : null;
				
				toPrepare.PrepareArticleImageTexture(copyTex);
			}
		}
		
		static void PrepareThreeSixty(iThreeSixtyData toPrepare, Texture2D copyTex)
		{
			if(toPrepare != null)
			{
				copyTex = (copyTex != null) ? (Texture2D)Instantiate(copyTex) : null;
				
				toPrepare.PrepareThreeSixtyImage(copyTex);
			}
		}

		// This is used to validate scene support with current build
		// used by cubedata
		static bool CurrentBuildAndDeviceCanHandleScene(iSceneData toHandle)
		{
			// A null scene, such as one for an unknown id, counts as unsupported, so
			// FetchItemsForCube removes that item.
			if(toHandle == null)
				return false;

			Debug.Log("CanHandle: " + toHandle.GetSceneName() + "\n" 
			          + "gyro " + toHandle.GetSceneRequiresGyro() + "\n"
			          + "shadow " + toHandle.GetSceneRequiresShadows() + "\n"
			          + "camera " + toHandle.GetSceneRequiresCamera() + "\n"
			          + "lowend " + toHandle.GetSceneCanRunOnLowEndDevice());

			// Checks run in order and stop at the first failure: scene included in the build, then
			// gyro, shadows, camera, and finally device score.
			if(AppHasScene(toHandle.GetSceneName()) == false)
				return false;

			if(toHandle.GetSceneRequiresGyro() == true && DeviceSpecHelper.DoesHaveGyroScope() == false)
				return false;

			if(toHandle.GetSceneRequiresShadows() == true && DeviceSpecHelper.CanRenderShadows() == false)
				return false;

			if(toHandle.GetSceneRequiresCamera() == true && DeviceSpecHelper.DoesHaveCamera() == false)
				return false;

			// Scenes not marked for low-end devices are rejected when the device score is at or
			// below the reference score from DeviceSpecHelper.
			if(toHandle.GetSceneCanRunOnLowEndDevice() == false && DeviceSpecHelper.GetDeviceScore() <= DeviceSpecHelper.GetIphone4DeviceScore())
				return false;

			return true;
		}

		static bool AppHasScene(string sceneName)
		{
			if(string.IsNullOrEmpty(sceneName))
				return false;

			string [] includedScenes = EEVersion.IncludedScenesParsed;

			// In the editor, the scene list for the Windows player platform is used instead of the
			// parsed list of included scenes.
			if(Application.isEditor){
				includedScenes = EEVersion.ParseSceneStrings(EEVersion.GetScenesForPlatform(RuntimePlatform.WindowsPlayer), true, true);
			}

			for(int i = 0; i < includedScenes.Length; i++) {
				if(includedScenes[i] == sceneName)
					return true;
			}

			return false;
		}

		/// <summary>
		/// For "ZALDEFENMap|12" the title is "ZALDEFENMap" and the id is "12". Parts after the
		/// second are ignored. Input with no "|", null or empty input gives two empty strings.
		/// </summary>
		static void ParseIDString (string toParse, out string titleString, out string idString)
		{
			titleString = string.Empty;
			idString = string.Empty;

			if(string.IsNullOrEmpty(toParse) == false){
				string[] splitIDString = toParse.Split(new string[]{"|"}, StringSplitOptions.None);

				if(splitIDString.Length>1){
					titleString = splitIDString[0];
					idString = splitIDString[1];
				}
			}
		}
	}
}
