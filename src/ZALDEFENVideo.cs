/*
 * Holds one video row: its URL and format, whether it is enabled, its start time, category,
 * identifier and the venue it belongs to.
 */
using UnityEngine;
using System;
using SimpleSQL;

/// <summary>
/// Model class for the ZALDEFENVideo table.
///	
/// </summary>
public class ZALDEFENVideo : EEDBRecord<ZALDEFENVideo>
{
    public string description { get; set; }

    public string duration { get; set; }

    public bool enabled { get; set; }

    public string format { get; set; }

    public DateTime startson { get; set; }

    public string identifier { get; set; }

    public string category { get; set; }

    public int venue_id { get; set; }

    public string video_url { get; set; }
}
