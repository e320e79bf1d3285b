/*
 * Holds an event, with a start time and a duration string, shown as a list item and as an article.
 * Up to three base64 images are each decoded on first request and cached per instance: an icon, a
 * photo and a 360 photo. Overall readiness averages the three images. Unlike the app and case
 * study records, the article view exposes the 360 image. Events have no app path.
 */
using UnityEngine;
using DataAdapter;
using Interface;


public class ZALDEFENEvent : EEDBRecord<ZALDEFENEvent>, iItemData, iArticleData
{
	#region DB_VARS

	public string description {get;set;}

	public string duration {get;set;}

	public bool enabled {get;set;}

	public string format {get;set;}

	/// <summary>
	/// The start time is kept as a System.DateTime.
	/// </summary>
	public System.DateTime startson {get;set;}

	public string subtitle {get;set;}

	public string title {get;set;}

	public int venue_id {get;set;}

	public string videoURL {get;set;}
     

	public string icon_b64 {get;set;}
	public string photo_b64 {get;set;}
	public string photo360_b64 {get;set;}

	#endregion


    #region CUSTOM
    
	/// <summary>
	/// Decoded texture caches; each stays until forceCache re-decodes it, and a null result is
	/// retried on the next call.
	/// </summary>
	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
	private Texture2D m_Photo360Tex;
   
	/// <summary>
	/// Averages the three images, with a missing image counting as 1. For example, icon at 1, photo
	/// at 0.4 and no 360 (1) gives 2.4 / 3 = 0.8.
	/// </summary>
	public override float GetInitialisationProgress()
	{
		var progress = 0f;
		progress += string.IsNullOrEmpty(icon_b64) ? 1f : EEDBRecord<ZALDEFENEvent>.TextureProgress(icon_b64);
		progress += string.IsNullOrEmpty(photo_b64) ? 1f : EEDBRecord<ZALDEFENEvent>.TextureProgress(photo_b64);
		progress += string.IsNullOrEmpty(photo360_b64) ? 1f : EEDBRecord<ZALDEFENEvent>.TextureProgress(photo360_b64);
		progress /= 3;
		return progress;
	}

   	public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_IconTex == null) m_IconTex = EEDBRecord<ZALDEFENEvent>.TextureFromString(icon_b64,withPendingTex);
    	return m_IconTex;
    }
 	public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_PhotoTex == null) m_PhotoTex = EEDBRecord<ZALDEFENEvent>.TextureFromString(photo_b64,withPendingTex);
    	return m_PhotoTex;
    }
 	public Texture2D GetCachedPhoto360Texture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_Photo360Tex == null) m_Photo360Tex = EEDBRecord<ZALDEFENEvent>.TextureFromString(photo360_b64,withPendingTex);
    	return m_Photo360Tex;
    }

    #endregion

    #region IMPLEMENTED INTERFACES

 	#region iItemData
    
    public string GetItemId()
    {
		// For example, id 12 gives "ZALDEFENEvent|12", keeping ids distinct across record types.
		return this.GetType().ToString() + "|" + id.ToString();
    }
    public string GetItemTitle()
    {
        return title;
    }
    public Texture2D GetItemIconTexture()
    {        
		return GetCachedIconTexture();
    }
    public ItemType GetItemDataType()
    {        
		// Events are always opened as articles.
		return ItemType.Article;
    }
    public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
    {
		return GetCachedIconTexture(false,loadingTex);
    }
    public float GetItemPreparationPercentage()
    {
		// Only the icon counts toward item progress; a missing icon reports 1.
		return string.IsNullOrEmpty(icon_b64) ? 1f : TextureProgress(icon_b64);
    }

    #endregion

 	#region iArticleData

  	public Texture2D GetArticleImageTexture()
    {
		return GetCachedPhotoTexture();
    }
	public string GetArticleTitle()
    {
        return title;
    }

 	public float GetArticlePreparationPercentage()
    {
		return string.IsNullOrEmpty(photo_b64) ? 1f : TextureProgress(photo_b64);
    }
    public string GetArticleId()
    {
		return id.ToString();
    }
	public Texture2D PrepareArticleImageTexture(Texture2D loadingTex)
    {
		return GetCachedPhotoTexture(false,loadingTex);
    }
	public bool HasArticleImage()
		{
			return !string.IsNullOrEmpty(this.photo_b64);
		}
    
	/// <summary>
	/// The external link is stored in subtitle and its description in format.
	/// </summary>
	public string GetArticleExternalLink()
	{
		return subtitle;
	}

	public string GetArticleExternalLinkDescription()
	{
		return format;
	}
	public string GetArticleExternalVideoPath()
	{
		return videoURL;
	}
	public string GetArticleTextContent()
	{
		return description;
	}

	public Texture2D GetArticleThreeSixtyImage()
	{
		return GetCachedPhoto360Texture();
	}
	public float GetArticleThreeSixtyPreparationPercentage()
	{
		// A missing 360 image reports 0 here, while a missing photo reports 1.
		return string.IsNullOrEmpty(photo360_b64) ? 0f : TextureProgress(photo360_b64);
	}
	public Texture2D PrepareArticleThreeSixtyImage(Texture2D loadingTex)
	{
		return GetCachedPhoto360Texture(false,loadingTex);
	}

	/// <summary>
	/// No app path, so the article launches no scene.
	/// </summary>
	public string GetArticleAppPath()
	{
		return null;
	}

	#endregion
    #endregion
}
