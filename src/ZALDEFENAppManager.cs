/*
 * On Awake, builds a TECDBRecordInitialiser from the PreloadedData text asset and asks it to
 * initialise the database with EEVersion.VersionDatabaseNumber and the string "dbversion". The
 * enable and disable hooks do nothing.
 */
using UnityEngine;

public class ZALDEFENAppManager : MonoBehaviour
{
    public TextAsset PreloadedData;

    static int CurrentDBVersion
    {
        get
        {
            return EEVersion.VersionDatabaseNumber;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        init();
    }

    void OnEnable()
    {
        registerListeners();
    }

    void OnDisable()
    {
        unregisterListeners();
    }

    void init()
    {
        EEDBRecordInitialiserInterface initialiser = new TECDBRecordInitialiser(PreloadedData);
        initialiser.InitDB(CurrentDBVersion, "dbversion");
    }

    void registerListeners()
    {
    }

    void unregisterListeners()
    {
    }
}
