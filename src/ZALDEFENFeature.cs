/*
 * Holds one feature row of a venue and presents it to the DataAdapter as a list item, an article
 * and a 360 view. Three base64 image fields are each decoded on demand into a Texture2D through
 * the base class and kept in a private cache field, so later calls reuse it. Whether the item
 * opens as an article or as a 360 view depends on whether description has text. The readiness of
 * the 360 image alone drives GetInitialisationProgress.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

/// <summary>
/// Model class for the ZALDEFENFeature table.
///	
/// --- For DataAdapter article types ---
/// The iArticle conformation are extensions - setting the image and text content should be done via the iItem (title, icon png_b64)
/// </summary>
public class ZALDEFENFeature : EEDBRecord<ZALDEFENFeature>, DataAdapter.iItemData, DataAdapter.iArticleData, DataAdapter.iThreeSixtyData
{
	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
    private Texture2D m_Photo360Tex;

    public string description { get; set; }

    public string featuregroup { get; set; }

    public string format { get; set; }

    public string name { get; set; }

    public int seq { get; set; }

    public string subtitle { get; set; }

    public string title { get; set; }

    public int venue_id { get; set; }

    public string videoURL { get; set; }

    public string icon_b64 { get; set; }

    public string photo_b64 { get; set; }

    public string photo360_b64 { get; set; }

    /// <summary>
    /// The cache is rebuilt when forceCache is true or the field is still null, so a null result
    /// from TextureFromString is tried again on the next call. withPendingTex is only passed on to
    /// that call. The photo and 360 getters below follow the same rule.
    /// </summary>
    public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null)
	{
		if(forceCache || m_IconTex == null)
		{
			m_IconTex = EEDBRecord<ZALDEFENFeature>.TextureFromString(icon_b64, withPendingTex);
		}
		
		return m_IconTex;
	}
	
	public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null)
	{
		if(forceCache || m_PhotoTex == null)
		{
			m_PhotoTex = EEDBRecord<ZALDEFENFeature>.TextureFromString(photo_b64, withPendingTex);
		}
		
		return m_PhotoTex;
	}

    public Texture2D GetCachedPhoto360Texture(bool forceCache = false, Texture2D withPendingTex = null)
    {
        if (forceCache || m_Photo360Tex == null)
        {
            m_Photo360Tex = EEDBRecord<ZALDEFENFeature>.TextureFromString(photo360_b64, withPendingTex);
        }

        return m_Photo360Tex;
    }
	
	/// <summary>
	/// Convenience function. All features on a venue, in order seq.
	/// </summary>
	/// <returns>The table set, ordered by seq.</returns>
	/// <param name="forVenue">For venue.</param>
	public static List<int> IDListForVenue(int forVenue, string orderedBy = "seq")
	{
		// The filter is built by appending the venue number, so venue 7 gives the condition
		// "venue_id = 7"; orderedBy defaults to seq.
		return EEDBRecord<ZALDEFENFeature>.IDList(orderedBy, "venue_id = " + forVenue);
	}

    public override float GetInitialisationProgress()
    {
        return EEDBRecord<ZALDEFENFeature>.TextureProgress(photo360_b64);
    }

    #region iItemData implementation

    public string GetItemId()
    {
        // Prefixes the runtime type name, so a record with id 12 yields "ZALDEFENFeature|12",
        // which keeps it apart from records of other types with the same id.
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

    public Interface.ItemType GetItemDataType()
    {
        // Any non-empty description makes the item an Article; a null or empty description makes
        // it ThreeSixty.
        return (string.IsNullOrEmpty(description) == false) ? Interface.ItemType.Article : Interface.ItemType.ThreeSixty;
    }

    public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
    {
        return GetCachedIconTexture(false, loadingTex);
    }

    public float GetItemPreparationPercentage()
    {
        // An empty icon string counts as fully prepared (1.0), because there is nothing to decode.
        return string.IsNullOrEmpty(icon_b64) ? 1.0f : EEDBRecord<ZALDEFENFeature>.TextureProgress(icon_b64);
    }
    #endregion

    #region iArticleData implementation

    public string GetArticleId()
    {
        return id.ToString();
    }

    public string GetArticleTextContent()
    {
        return description;
    }

    public string GetArticleTitle()
    {
        return name;
    }

    public Texture2D GetArticleImageTexture()
    {
        return GetCachedPhotoTexture();
    }

    public float GetArticlePreparationPercentage()
    {
        return string.IsNullOrEmpty(photo_b64) ? 1.0f : EEDBRecord<ZALDEFENFeature>.TextureProgress(photo_b64);
    }

    public Texture2D PrepareArticleImageTexture(Texture2D loadingTex)
    {
        return GetCachedPhotoTexture(false, loadingTex);
    }

    public bool HasArticleImage()
    {
        return (string.IsNullOrEmpty(photo_b64) == false);
    }

    public string GetArticleExternalLink()
    {
        // The article link comes from subtitle and its label from format, not from fields with
        // link-like names.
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

    public Texture2D GetArticleThreeSixtyImage()
    {
        return GetCachedPhoto360Texture();
    }

    public float GetArticleThreeSixtyPreparationPercentage()
    {
        // Unlike the icon and photo percentages, an empty 360 string reports 0.0 here rather than
        // 1.0.
        return string.IsNullOrEmpty(photo360_b64) ? 0.0f : EEDBRecord<ZALDEFENFeature>.TextureProgress(photo360_b64);
    }

    public Texture2D PrepareArticleThreeSixtyImage(Texture2D loadingTex)
    {
        return GetCachedPhoto360Texture(false, loadingTex);
    }

    public string GetArticleAppPath()
    {
        return null;
    }
    #endregion

    #region iThreeSixty implementation

    public string GetThreeSixtyId()
    {
        return id.ToString();
    }

    public Texture2D GetThreeSixtyImageTexture()
    {
        return GetCachedPhoto360Texture();
    }

    public float GetThreeSixtyPreparationPercentage()
    {
        // Returns the same value as GetInitialisationProgress, which reads only photo360_b64 and
        // has no empty-string check.
        return GetInitialisationProgress();
    }

    public Texture2D PrepareThreeSixtyImage(Texture2D loadingTex)
    {
        return GetCachedPhoto360Texture(false, loadingTex);
    }

    #endregion
}
