/*
 * Loads cube records and drops any cube whose content category has no rows, so only cubes with
 * something behind them are returned. The query can be narrowed to records flagged isApp, isIbar
 * or both. The record also serves as both cube data and item data. Every interface method reaches
 * the same lazily decoded icon texture. Preparation progress comes from the base class's texture
 * progress for the base64 icon, and a record with no icon counts as fully prepared.
 */
using UnityEngine;
using System.Collections.Generic;
using DataAdapter;


public class CubeDataRecord : EEDBRecord<CubeDataRecord>, iCubeData, iItemData
{
	#region DB_VARS

	public int type_id {get;set;}

	public int seq {get;set;}

	public string title {get;set;}

	public string icon_b64 {get;set;}

	public bool isIbar {get;set;}

	public bool isApp {get;set;}

	#endregion

	/// <summary>
	/// Builds the filter from the two flags. Both true gives "isApp = 1 AND isIbar = 1", one true
	/// gives just that clause, and both false gives an empty string. The " AND " joiner is added
	/// only when both clauses are present.
	/// </summary>
	public static List<CubeDataRecord> FetchCubes( bool checkForApp = false, bool checkForIBar = false )
	{
		var cubes = new List<CubeDataRecord>();
		string appWhere = checkForApp ? "isApp = 1" : string.Empty;
		string ibarWhere = checkForIBar ? "isIbar = 1" : string.Empty;
		string whereAnd = (!string.IsNullOrEmpty(appWhere) && !string.IsNullOrEmpty(ibarWhere)) ? " AND " : string.Empty;
		string where = string.Format("{0}{1}{2}",appWhere,whereAnd,ibarWhere);
		List<int> ids = EEDBRecord<CubeDataRecord>.IDList("seq",where);
		Debug.LogError("COUNT: " + ids.Count);

		// ony show the ones that have some data in that type
		var hasNews = ZALDEFENNews.Count() > 0;
		// Each content count is taken once, before the loop, so every table is queried once rather
		// than once per cube.
		var hasRoomFeatures = ZALDEFENFeature.Count() > 0; 
		var hasCaseStudies = ZALDEFENCaseStudies.Count() > 0;
		var hasPartners = ZALDEFENPartner.Count() > 0;
		var hasApps = ZALDEFENApp.Count() > 0;
		var hasEvents = ZALDEFENEvent.Count() > 0;
		// The innovation bar category counts as having content if either its map rows or its
		// feature rows for that venue are non-empty; the engagement centre line below follows the
		// same rule.
		var hasBarFeatures = ZALDEFENMap.Count(string.Format("venue_id = {0}",(int)ZALDEFENVenue.Id.InnovationBar)) > 0 || ZALDEFENFeature.Count(string.Format("venue_id = {0}",(int)ZALDEFENVenue.Id.InnovationBar)) > 0;
		var hasZaldefenFeatures = ZALDEFENMap.Count(string.Format("venue_id = {0}",(int)ZALDEFENVenue.Id.TheEngagementCentre)) > 0 || ZALDEFENFeature.Count(string.Format("venue_id = {0}",(int)ZALDEFENVenue.Id.TheEngagementCentre)) > 0;

		for(int i = 0; i < ids.Count; i++)
		{
			var show = true;
			// Each id is loaded with its own lookup.
			var cube = EEDBRecord<CubeDataRecord>.Find(ids[i],"id");

			// At most one branch matches. A type_id not listed here keeps show true, so such cubes
			// are always included.
			if(cube.type_id == (int)DataHandler.DataType.NEWS && !hasNews) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.ROOM_FEATURES && !hasRoomFeatures) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.CASE_STUDIES && !hasCaseStudies) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.PARTNERS && !hasPartners) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.APPS && !hasApps) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.EVENTS && !hasEvents) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.INNOVATION_BAR && !hasBarFeatures) show = false;
			else if(cube.type_id == (int)DataHandler.DataType.ZALDEFEN && !hasZaldefenFeatures) show = false;

			if(show)
				cubes.Add(cube);
		}
		
		// If every cube was filtered out, a placeholder titled "ERROR" is returned instead. It has
		// default type_id and no icon, so callers never receive an empty list.
		if(cubes.Count == 0)
		{
			var cube = new CubeDataRecord();
			cube.title = "ERROR";
			cubes.Add (cube);
		}
		return cubes;
	}


	#region EEDBRecords virtuals
	
	public override float GetInitialisationProgress()
	{
		// A missing icon has nothing to load, so it reports complete.
		if(string.IsNullOrEmpty(icon_b64)) return 1f;
		return EEDBRecord<CubeDataRecord>.TextureProgress(icon_b64);
	}

	#endregion


    #region IMPLEMENTED INTERFACES

	/// <summary>
	/// Holds the decoded icon so the base64 string is decoded only once. If decoding yields null,
	/// the next call tries again.
	/// </summary>
	private Texture2D m_IconTex;
    /// <summary>
    /// forceCache re-decodes even when a texture is cached. withPendingTexture only matters on a
    /// call that actually decodes.
    /// </summary>
    public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTexture = null)
    { 
        if(forceCache || m_IconTex == null)
        {
        	m_IconTex = EEDBRecord<CubeDataRecord>.TextureFromString(icon_b64,withPendingTexture);
        }
    	return m_IconTex;
    }

	public DataAdapter.CubeData ToCubeData(Texture2D withPendingTexture = null)
	{
		// The cube id is the type_id, not the database id, so two records with the same type give
		// the same cube id.
		var cubeId = this.type_id.ToString();
		var title = this.title;
		var tex = GetCachedIconTexture(false,withPendingTexture);

		var data = new DataAdapter.CubeData(cubeId,title,tex);
		return data;
	}

	public Texture2D GetCubeIconTexture()
	{		
		return GetCachedIconTexture();
	}

	public string GetCubeId()
	{		
		// For example, title "News" with type_id 3 gives "News|3". Records sharing both title and
		// type produce the same id.
		return GetCubeTitle() + "|" + type_id.ToString();		// NO DB_ID
	}

	public string GetCubeTitle()
	{		
		return title;
	}

	public float GetCubePreparationPercentage()
	{		
		return GetInitialisationProgress();
	}

	public string GetItemId()
	{		
		return GetCubeId();
	}

	public string GetItemTitle()
	{		
		return GetCubeTitle();
	}

	public Texture2D GetItemIconTexture()
	{		
		return GetCachedIconTexture();
	}

	public Interface.ItemType GetItemDataType()
	{		
		// Cubes always report Unknown, whatever their type_id.
		return Interface.ItemType.Unknown;
	}

	public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
	{
		return GetCachedIconTexture(false,loadingTex);
	}

	public float GetItemPreparationPercentage()
	{		
		if(string.IsNullOrEmpty(icon_b64)) return 1f;
		return this.GetInitialisationProgress();
	}

    #endregion
}
