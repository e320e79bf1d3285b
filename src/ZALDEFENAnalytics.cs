/*
 * Adds the app name under the key "a" to an event's parameter dictionary and passes the event to
 * EECustomAnalytics.LogEvent, with or without a message and with false as the last argument in
 * every overload.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZALDEFENAnalytics
{
    public static void Log( string appName, string eventName )
    {
        EECustomAnalytics.LogEvent( eventName, GetAppParams( appName ), false );
    }
    
    public static void Log( string appName, string eventName, string withMessage )
    {
        EECustomAnalytics.LogEvent( eventName, withMessage, GetAppParams( appName ), false );
    }

    public static void Log( string appName, string eventName, Dictionary<string, string> withParams )
    {
        EECustomAnalytics.LogEvent( eventName, GetAppParams( appName, withParams ), false );
    }

    public static void Log( string appName, string eventName, string withMessage, Dictionary<string, string> withParams )
    {
        EECustomAnalytics.LogEvent( eventName, withMessage, GetAppParams( appName, withParams ), false );
    }
    
    static Dictionary<string,string> GetAppParams( string appName, Dictionary<string,string> additionalParams = null )
    {
        // A caller's dictionary is changed in place, not copied, and an existing "a" entry is
        // overwritten. For example, {"a":"x","k":"v"} logged for app "IBar" becomes
        // {"a":"IBar","k":"v"}.
        Dictionary<string, string> retParams = additionalParams ?? new Dictionary<string, string>();

        if( retParams.ContainsKey( "a" ) )
        {
            retParams[ "a" ] = appName;
        }
        else
        {
            retParams.Add( "a", appName );
        }

        return retParams;
    }
}
