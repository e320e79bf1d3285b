/*
 * Holds a case study shown as a list item and as an article. Its icon and photo are each decoded
 * from base64 on first request and cached per instance. The record has no title field, so both the
 * item title and the article title come from name. The article link comes from subtitle and its
 * description from format. There is no 360 image and no app path.
 */
using UnityEngine;
using DataAdapter;
using Interface;


public class ZALDEFENCaseStudies : EEDBRecord<ZALDEFENCaseStudies>, iItemData, iArticleData
{
	#region DB_VARS

	public string description {get;set;}

	public bool enabled {get;set;}

	public string featuregroup {get;set;}

	public string format {get;set;}

	public string name {get;set;}

	public int seq {get;set;}

	public string subtitle {get;set;}

	public int venue_id {get;set;}

	public string videoURL {get;set;}
     

	public string icon_b64 {get;set;}
	public string photo_b64 {get;set;}


	public string url {get;set;}

	#endregion


    #region CUSTOM
    
   	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
    /// <summary>
    /// Each cache keeps its decoded texture until forceCache re-decodes it; a null result is
    /// retried on the next call.
    /// </summary>
    public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_IconTex == null) m_IconTex = EEDBRecord<ZALDEFENCaseStudies>.TextureFromString(icon_b64,withPendingTex);
    	return m_IconTex;
    }
 	public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_PhotoTex == null) m_PhotoTex = EEDBRecord<ZALDEFENCaseStudies>.TextureFromString(photo_b64,withPendingTex);
    	return m_PhotoTex;
    }

   	#endregion

    #region IMPLEMENTED INTERFACES

 	#region iItemData
    
    public string GetItemId()
    {
		// The type name prefix keeps ids distinct across record types, e.g. id 5 gives
		// "ZALDEFENCaseStudies|5".
		return this.GetType().ToString() + "|" + id.ToString();
    }
    public string GetItemTitle()
    {
        return name;
    }
    public Texture2D GetItemIconTexture()
    {        
		return GetCachedIconTexture();
    }
    public ItemType GetItemDataType()
    {        
		// Case studies are always opened as articles.
		return ItemType.Article;
    }
    public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
    {
		return GetCachedIconTexture(false,loadingTex);
    }
    public float GetItemPreparationPercentage()
    {
		// A missing icon reports complete (1).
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
        return name;
    }

 	public float GetArticlePreparationPercentage()
    {
		// A missing photo reports complete (1).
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

	/// <summary>
	/// No 360 image: the image is null, its progress is 0 and preparing it returns null.
	/// </summary>
	public Texture2D GetArticleThreeSixtyImage()
	{
		return null;
	}
	public float GetArticleThreeSixtyPreparationPercentage()
	{
		return 0;
	}
	public Texture2D PrepareArticleThreeSixtyImage(Texture2D loadingTex)
	{
		return  null;
	}

	public string GetArticleAppPath()
	{
		// No app path, so the article launches no scene.
		return null;
	}

	#endregion
    #endregion
}
