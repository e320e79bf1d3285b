/*
 * Holds one app entry and presents it as item data, as article data and as scene data. The icon
 * and the photo are each decoded from base64 on first request and cached on the instance. Whether
 * the item counts as an application or an article depends only on whether description is empty.
 * Article link fields are read from subtitle and format. There is no 360 image, and the scene
 * flags are passed through as stored.
 */
using UnityEngine;
using DataAdapter;


public class ZALDEFENApp : EEDBRecord<ZALDEFENApp>, iItemData, iArticleData, iSceneData
{
	#region DB_VARS

	public string uniqueid {get;set;}
	
	public string description {get;set;}

	public string featuregroup {get;set;}

	public string format {get;set;}

	public string name {get;set;}

	public int seq {get;set;}

	public string subtitle {get;set;}
		
	public string title {get;set;}

	public int venue_id {get;set;}

	public string videoURL {get;set;}
     

	public string icon_b64 {get;set;}
	public string photo_b64 {get;set;}

   
	public bool can_run_on_low_end_device {get;set;}

	public bool requires_camera {get;set;}

	public bool requires_gyro {get;set;}

	public bool requires_shadows {get;set;}

	public string scene_name {get;set;}

	#endregion


    #region IMPLEMENTED INTERFACES

 	#region iItemData

	/// <summary>
	/// Cached decoded textures; each stays in place until a call with forceCache replaces it, and a
	/// null result is retried on the next call.
	/// </summary>
	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
    public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_IconTex == null) m_IconTex = EEDBRecord<ZALDEFENApp>.TextureFromString(icon_b64,withPendingTex);
    	return m_IconTex;
    }
 	public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_PhotoTex == null) m_PhotoTex = EEDBRecord<ZALDEFENApp>.TextureFromString(photo_b64,withPendingTex);
    	return m_PhotoTex;
    }
    
    public string GetItemId()
    {
		// Prefixes the type name so ids stay distinct across record types, e.g. id 42 gives
		// "ZALDEFENApp|42".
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
    public Interface.ItemType GetItemDataType()
    {        
		// An app with no description is opened as an application; one with text, e.g. description
		// "Demo", is shown as an article.
		return string.IsNullOrEmpty(description) ? Interface.ItemType.Application : Interface.ItemType.Article;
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
		// Article progress follows only the photo; no photo means complete.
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

	/// <summary>
	/// Apps carry no 360 image: the image is null, its progress is 0 and preparing it returns null.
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

	/// <summary>
	/// The article's app path is the scene name, so opening the article launches that scene.
	/// </summary>
	public string GetArticleAppPath()
	{
		return this.GetSceneName();
	}

	#endregion

 	#region iSceneData

	public string GetSceneId()
	{
		return id.ToString();
	}

	public string GetSceneName()
	{
		// for non-unity apps we will still want to retain the name option on the App DB record
		return scene_name;
	}

	public bool GetSceneCanRunOnLowEndDevice()
	{
		return this.can_run_on_low_end_device;
	}

	public bool GetSceneRequiresCamera()
	{
		return this.requires_camera;
	}

	public bool GetSceneRequiresGyro()
	{
		return this.requires_gyro;
	}

	public bool GetSceneRequiresShadows()
	{
		return this.requires_shadows;
	}

	#endregion

    #endregion
}
