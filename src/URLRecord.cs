using UnityEngine;
using SimpleSQL;

/// <summary>
/// Model class for the URL table.
///	
/// </summary>
public class URLRecord : EEDBRecord<URLRecord>
{
    public bool enabled { get; set; }

    public string category { get; set; }

    public string identifier { get; set; }

    public string title { get; set; }

    public string url { get; set; }
}
