/*
 * Holds one partner row for a venue and presents it to the DataAdapter as a list item and an
 * article, with the same fields and methods as the news record. The images are base64 strings
 * decoded on demand into cached textures. Unlike the news record, it does not override
 * GetInitialisationProgress.
 */
using UnityEngine;
using SimpleSQL;

/// <summary>
/// Model class for the ZALDEFENPartner (articles) table.
///	
/// This class doubles as a DataAdapter article source.
/// </summary>
public class ZALDEFENPartner : EEDBRecord<ZALDEFENPartner>, DataAdapter.iItemData, DataAdapter.iArticleData
{
	private Texture2D m_IconTex;
	private Texture2D m_PhotoTex;
    private Texture2D m_Photo360Tex;

    public int venue_id { get; set; }

    public string description { get; set; }

    public string format { get; set; }

    public int seq { get; set; }

    public string subtitle { get; set; }

    public string title { get; set; }

    public string videoURL { get; set; }

    public string icon_b64 { get; set; }

    public string photo_b64 { get; set; }

    public string photo360_b64 { get; set; }

    /// <summary>
    /// Rebuilds the cached icon only when forced or still null, so repeated calls reuse one
    /// texture. The photo and 360 getters below apply the same rule.
    /// </summary>
    public Texture2D GetCachedIconTexture(bool forceCache = false, Texture2D withPendingTex = null)
	{
		if(forceCache || m_IconTex == null)
		{
			m_IconTex = EEDBRecord<ZALDEFENPartner>.TextureFromString(icon_b64, withPendingTex);
		}

		return m_IconTex;
	}

	public Texture2D GetCachedPhotoTexture(bool forceCache = false, Texture2D withPendingTex = null)
	{
		if(forceCache || m_PhotoTex == null)
		{
			m_PhotoTex = EEDBRecord<ZALDEFENPartner>.TextureFromString(photo_b64, withPendingTex);
		}

		return m_PhotoTex;
	}

    public Texture2D GetCachedPhoto360Texture(bool forceCache = false, Texture2D withPendingTex = null)
    {
        if (forceCache || m_Photo360Tex == null)
        {
            m_Photo360Tex = EEDBRecord<ZALDEFENPartner>.TextureFromString(photo360_b64, withPendingTex);
        }

        return m_Photo360Tex;
    }

    #region iItemData implementation

    public string GetItemId()
    {
        // Yields, for example, "ZALDEFENPartner|3", so partner ids do not clash with news or
        // feature ids that share the number.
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
        // Partners always open as articles, whatever images are present.
        return Interface.ItemType.Article;
    }

    public Texture2D PrepareItemIconTexture(Texture2D loadingTex)
    {
        return GetCachedIconTexture(false, loadingTex);
    }

    public float GetItemPreparationPercentage()
    {
        return string.IsNullOrEmpty(icon_b64) ? 1.0f : EEDBRecord<ZALDEFENPartner>.TextureProgress(icon_b64);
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
        return title;
    }

    public Texture2D GetArticleImageTexture()
    {
        return GetCachedPhotoTexture();
    }

    public float GetArticlePreparationPercentage()
    {
        // An empty photo counts as ready (1.0), so an article without an image reports complete.
        return string.IsNullOrEmpty(photo_b64) ? 1.0f : EEDBRecord<ZALDEFENPartner>.TextureProgress(photo_b64);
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
        // subtitle doubles as the external link, and format as its label.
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
        // An empty 360 field gives 0.0, the opposite of the icon and photo checks.
        return string.IsNullOrEmpty(photo360_b64) ? 0.0f : EEDBRecord<ZALDEFENPartner>.TextureProgress(photo360_b64);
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
}
