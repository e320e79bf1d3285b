using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

/// <summary>
/// Model class for the __ZALDEFENMap table.
///	
/// </summary>
public class ZALDEFENMap : EEDBRecord<ZALDEFENMap>
{
    private List<ZALDEFENMap_Button> storedButtons = null;

    public string title { get; set; }

    public int venue_id { get; set; }

    public string image_b64 { get; set; }

    /// <summary>
    /// Convenience function for converting the image field (Base 64) to a texture.
    /// </summary>
    /// <returns>The as texture.</returns>
    public Texture2D imageAsTexture()
    {
        return EEDBRecord<ZALDEFENMap>.TextureFromString(image_b64);
    }

    /// <summary>
    /// Ids for the venue (normally one only)
    /// </summary>
    /// <returns></returns>
    public static List<int> IDListForVenue(int forVenue)
    {
        return EEDBRecord<ZALDEFENMap>.IDList(string.Empty, "venue_id = " + forVenue);
    }

    /// <summary>
    /// Naming convention for the map scene, psudo hard coupled for now (streamlined)
    /// No Regex here!
    /// </summary>
    /// <returns></returns>
    public string SceneNameForMap()
    {
        const string prefix = "MapScene_";

        if (venue_id == (int)ZALDEFENVenue.Id.InnovationBar)
        {
            return prefix + "Sydney";
        }
        else if (venue_id == (int)ZALDEFENVenue.Id.TheEngagementCentre)
        {
            return prefix + "Melbourne";
        }

        return null;
    }

}
