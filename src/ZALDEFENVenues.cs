/*
 * Holds one venue row with contact details and an optional base64 photo. It declares its own
 * primary-key id and decodes the photo through the base class.
 */
using UnityEngine;
using SimpleSQL;

/// <summary>
/// Model class for the ZALDEFENVenues table.
///	
/// </summary>
public class ZALDEFENVenues : EEDBRecord<ZALDEFENVenues>
{
    [PrimaryKey]
    public int id { get; set; }

    public string address { get; set; }

    public string bookemail { get; set; }

    public string bookphone { get; set; }

    public string description { get; set; }

    public string email { get; set; }

    public string latlon { get; set; }

    public string name { get; set; }

    public string phone { get; set; }

    public string title { get; set; }

    public string photo_b64 { get; set; }

    [Ignore]
    /// <summary>
    /// Get the photo as a possibly cached Texture2D
    /// </summary>
    /// <returns></returns>
    public Texture2D photoAsTexture()
    {
        return EEDBRecord<ZALDEFENVenues>.TextureFromB64(photo_b64);
    }

    public bool doesHaveDescription()
    {
        // Compares against the empty string only, so a null description counts as present.
        return description != string.Empty;
    }

    public bool doesHavePhoto()
    {
        // The same rule applies here: a null photo_b64 returns true.
        return photo_b64 != string.Empty;
    }
}
