using System;

using UnityEngine;

/// <summary>
/// DB Record initialiser.
/// 
/// Derive from this class, registering all the classes you want to create DB record representations for.
/// 
/// Currently these must be manually registered.
/// 
/// If DBs Require updating you need to define the ResetDBLogic call.
/// When you update the db version, every persons db is going to need updating.
/// </summary>
public abstract class EEDBRecordInitialiserInterface
{
    /// <summary>
    /// Fire off db initialisation for the particular model types.
    /// </summary>
    protected abstract void InitLogic();
    
    /// <summary>
    /// When the DB Version is updated, this is called, and should include the resetDB calls for all databases.
    /// </summary>
    /// <param name="currentDBVersion">current db version in use</param>
    /// <param name="newDBVersion">new db version in use</param>
    protected abstract void ResetDBLogic(int currentDBVersion, int newDBVersion);


    /// <summary>
    /// Init all db records, then reset db's when the stored version is lower than DBVersion.
    /// </summary>
    /// <param name="DBVersion">The version of the current app (doesn't have to be an app version) we want to init for</param>
    /// <param name="DBKey">PlayerPrefs key the db version is stored under</param>
    public void InitDB(int DBVersion, string DBKey = "dbversion")
    {
        // Initialise the DB
        InitLogic();

        int currentDBVersion = PlayerPrefs.GetInt(DBKey);

        // compare to new version, yes this will only be different on first ever installation, or when a new version alters DBs
        if (currentDBVersion < DBVersion)
        {
            // if version is different. UPDATE!
            ResetDBLogic(currentDBVersion, DBVersion);

            PlayerPrefs.SetInt(DBKey, DBVersion);
            PlayerPrefs.Save();
        }
    }
}
