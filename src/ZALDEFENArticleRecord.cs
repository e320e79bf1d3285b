/*
 * Holds an article with up to three base64 images: an icon, a photo and a 360 photo. Each image is
 * decoded on first request and cached on the instance. The record is exposed as item, article,
 * three-sixty and scene data. Item calls read title and the icon, article calls read heading,
 * contentText and the photo, and three-sixty calls read the 360 texture. Scene queries map to the
 * scene_-prefixed fields. Overall readiness averages all three images, and the three-sixty
 * interface reports that average.
 */
using UnityEngine;
using DataAdapter;


public class ZALDEFENArticleRecord : EEDBRecord<ZALDEFENArticleRecord>, iItemData, iArticleData, iThreeSixtyData, iSceneData
{
	#region DB_VARS

	public string featuregroup {get;set;}

	public string format {get;set;}

	public string name {get;set;}

	public int seq {get;set;}

	public string title {get;set;}

	public string heading {get;set;}
	public string contentText {get;set;}
	public string externalURLDesc {get;set;}
	public string externalURL {get;set;}
	public string videoURL {get;set;}
    

	public string icon_b64 {get;set;}
	public string photo_b64 {get;set;}
	public string photo360_b64 {get;set;}

   
	public bool scene_can_run_on_low_end_device {get;set;}

	public bool scene_requires_camera {get;set;}

	public bool scene_requires_gyro {get;set;}

	public bool scene_requires_shadows {get;set;}

	public string scene_name {get;set;}

	#endregion


    #region CUSTOM
    
	/// <summary>
	/// One cache per image; a texture stays until forceCache re-decodes it, and a null result is
	/// retried on the next call.
	/// </summary>
	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
	private Texture2D m_Photo360Tex;
   	 public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_IconTex == null) m_IconTex = EEDBRecord<ZALDEFENArticleRecord>.TextureFromString(icon_b64,withPendingTex);
	return m_IconTex;
    }
   	 public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_PhotoTex == null) m_PhotoTex = EEDBRecord<ZALDEFENArticleRecord>.TextureFromString(photo_b64,withPendingTex);
	return m_PhotoTex;
    }
   	 public Texture2D GetCachedPhoto360Texture(bool forceCache = false, Texture2D withPendingTex = null) { 
        if(forceCache || m_Photo360Tex == null) m_Photo360Tex = EEDBRecord<ZALDEFENArticleRecord>.TextureFromString(photo360_b64,withPendingTex);
	return m_Photo360Tex;
    }
    

	/// <summary>
	/// Averages the three images, with a missing image counting as 1. For example, no icon (1),
	/// photo at 0.5 and 360 at 0 gives 1.5 / 3 = 0.5. A record with no images at all reports 1.
	/// </summary>
	public override float GetInitialisationProgress()
	{
		var progress = 0f;
		progress += string.IsNullOrEmpty(icon_b64) ? 1f : EEDBRecord<ZALDEFENArticleRecord>.TextureProgress(icon_b64);
		progress += string.IsNullOrEmpty(photo_b64) ? 1f : EEDBRecord<ZALDEFENArticleRecord>.TextureProgress(photo_b64);
		progress += string.IsNullOrEmpty(photo360_b64) ? 1f : EEDBRecord<ZALDEFENArticleRecord>.TextureProgress(photo360_b64);
		progress /= 3;
		return progress;
	}

    #endregion

    #region IMPLEMENTED INTERFACES

 	#region iItemData

    public string GetItemId()
    {
		return this.GetType().ToString() + "|" + id.ToString();
    }
    public string GetItemTitle()
    {
        // Lists show title, while the article view shows heading, so the two can differ.
        return title;
    }
    public Texture2D GetItemIconTexture()
    {        
		return GetCachedIconTexture();
    }
    public Interface.ItemType GetItemDataType()
    {        
		// Always Article, unlike the app record, which switches on its description.
		return Interface.ItemType.Article;
    }
    public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
    {
		return GetCachedIconTexture(false,loadingTex);
    }
    public float GetItemPreparationPercentage()
    {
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
        return heading;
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
    
	public string GetArticleExternalLink()
	{
		return externalURL;
	}

	public string GetArticleExternalLinkDescription()
	{
		return externalURLDesc;
	}
	public string GetArticleExternalVideoPath()
	{
		return videoURL;
	}
	public string GetArticleTextContent()
	{
		return contentText;
	}

	public Texture2D GetArticleThreeSixtyImage()
	{
		return GetCachedPhoto360Texture();
	}
	public float GetArticleThreeSixtyPreparationPercentage()
	{
		// Unlike the photo, a missing 360 image reports 0 here rather than 1.
		return string.IsNullOrEmpty(photo360_b64) ? 0f : TextureProgress(photo360_b64);
	}
	public Texture2D PrepareArticleThreeSixtyImage(Texture2D loadingTex)
	{
		return GetCachedPhoto360Texture(false,loadingTex);
	}

	public string GetArticleAppPath()
	{
		// The app path is scene_name, the same value GetSceneName returns.
		return scene_name;
	}

	#endregion

	#region iThreeSixtyData

	public string GetThreeSixtyId()
	{
		return id.ToString();
	}

	public Texture2D GetThreeSixtyImageTexture()
	{
		return GetCachedPhoto360Texture();
	}

	/// <summary>
	/// Reports the three-image average from GetInitialisationProgress rather than the 360 image
	/// alone, so the icon and photo also hold it back.
	/// </summary>
	public float GetThreeSixtyPreparationPercentage()
	{
		return GetInitialisationProgress();
	}

	public Texture2D PrepareThreeSixtyImage(Texture2D loadingTex)
	{
		return GetCachedPhoto360Texture(false,loadingTex);
	}

	#endregion

 	#region iSceneData

	public string GetSceneId()
	{
		return id.ToString();
	}

	public string GetSceneName()
	{
		return scene_name;
	}

	public bool GetSceneCanRunOnLowEndDevice()
	{
		return this.scene_can_run_on_low_end_device;
	}

	public bool GetSceneRequiresCamera()
	{
		return this.scene_requires_camera;
	}

	public bool GetSceneRequiresGyro()
	{
		return this.scene_requires_gyro;
	}

	public bool GetSceneRequiresShadows()
	{
		return this.scene_requires_shadows;
	}

	#endregion

    #endregion
}
