/*
 * Static app flags. IsEnterprise returns a fixed field, and the static constructor turns
 * IsPreviewEnabled on only when IsEnterprise is true and the PlayerPrefs int "previewEnabled" is
 * 1.
 */
using UnityEngine;

public class AppSettings
{
    static bool IsEnterpriseDefault = false;

    public static bool IsEnterprise{ get{ return IsEnterpriseDefault; } }

    static bool IsPreviewOn = false;

    public static bool IsPreviewEnabled
    {
        get{ return IsPreviewOn; }
        set{ IsPreviewOn = value; }
    }

    static AppSettings()
    {
        if( IsEnterprise && PlayerPrefs.GetInt( "previewEnabled" ) == 1 )
        {
            IsPreviewEnabled = true;
        }
    }
}
