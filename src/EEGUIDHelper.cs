using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/* EEGUIDHelper to provide information about device that is running.
 * 
 */

public class EEGUIDHelper
{
    /*
     * Get the guid info of our device.
     */
    public static EEGUIDContainer GetGUIDInfo()
    {
        return new EEGUIDContainer()
        {
            DeviceID = GetUniqueInstallGUID(),
            DevicePlatform = Application.platform.ToString(),
            DeviceModel = SystemInfo.deviceModel,
            DeviceGeneration = string.Empty,
            DeviceOS = SystemInfo.operatingSystem
        };
    }

    /*
     * Get our unique guid per application install.
     */
    public static string GetUniqueInstallGUID()
    {
        string prefKey = "EEGUIDHelper.InstallGUID";

        string installVal = PlayerPrefs.GetString(prefKey);

        // Check we have the correct length (GUID string length), otherwise we must generate a new one
        if(Guid.Empty.ToString().Length != installVal.Length)
        {
            installVal = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(prefKey, installVal);
            PlayerPrefs.Save();
        }

        return installVal;
    }
}

/* This is a GUID info container - going to use JSON object type
 * to make this into a serialisable entry.
 *
 */
public class EEGUIDContainer
{
    public string DeviceID = string.Empty;
    public string DevicePlatform = string.Empty;
    public string DeviceModel = string.Empty;
    public string DeviceGeneration = string.Empty;
    public string DeviceOS = string.Empty;
}
