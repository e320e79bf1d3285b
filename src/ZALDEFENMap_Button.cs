using UnityEngine;
using SimpleSQL;

/// <summary>
/// Model class for the ZALDEFENMap_Button table.
///	
/// </summary>
public class ZALDEFENMap_Button : EEDBRecord<ZALDEFENMap_Button>
{
    public int map_id { get; set; }

    public int feature_id { get; set; }

    public string title { get; set; }

    //-- These values should be in the range of 0-1
    //-- Location can be taken as a percentage of width or height of the map
    public float x { get; set; }

    public float y { get; set; }

    public float w { get; set; }

    public float h { get; set; }
}
