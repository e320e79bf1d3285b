/*
 * Loads the CSU marker set and wires each of its markers to ElteraCSUTrackableEventHandler.
 * Start subscribes to DataSetHelper's loaded event first. It then looks up the dataset record in
 * the content database, writes its data to files, and loads and activates the XML it points to.
 * When the loaded event fires, MarkerDataSetDidChange attaches the handler to every trackable and
 * moves each one under MarkerParent.
 */
using System.IO;

using UnityEngine;
using QCAR;

using DORTANEX.Helper;
using DORTANEX.AR.QCAR;
using DGS.CMS.DM;

/// <summary>
/// Assigns a marker to a dataset (newsMarker), plays a video from the url
/// of the ZALDEFENVideo, opens a url from a URLRecord.
/// </summary>
public class ElteraCSUInitialiser : MonoBehaviour
{
    /// <summary>
    /// Use preloaded markers from a dataset on the hard drive, no  the local xml file path to load the dataset from
    /// </summary>
    public string PreloadedDatasetXMLPath;

    public Transform MarkerParent;

    /// <summary>
    /// Guards against subscribing twice, because both OnEnable and Start call registerListeners;
    /// OnEnable runs first, so Start's call is normally a no-op.
    /// </summary>
    private bool listenersRegistered = false;

    void Start()
    {
        registerListeners();

        // If the record is missing, or its XML path is null or empty, no dataset is loaded and no
        // markers are set up.
        ZALDEFENDataSetRecord dsRecord = EEDBRecord<ZALDEFENDataSetRecord>.Find("CSU", "name");
        Debug.LogError("DSRECORD: " + (dsRecord != null));
        string pathToUse = null;
        if (dsRecord != null)
        {
            dsRecord.SaveDataIntoFiles(true);
            pathToUse = dsRecord.GetFilepath_XML();
        }

        if (!string.IsNullOrEmpty(pathToUse))
        {
            InitDataset(pathToUse);
        }
    }

    void OnEnable()
    {
        registerListeners();
    }

    void OnDisable()
    {
        unregisterListeners();
    }

    private void registerListeners()
    {
        if (!listenersRegistered)
        {
            listenersRegistered = true;
            DataSetHelper.SharedInstance.DataSetLoadedEvent += MarkerDataSetDidChange;
        }
    }

    private void unregisterListeners()
    {
        // Clearing the flag lets the next OnEnable subscribe again.
        listenersRegistered = false;
        DataSetHelper.SharedInstance.DataSetLoadedEvent -= MarkerDataSetDidChange;
    }

    /// <summary>
    /// Drops markers into the active dataset
    /// </summary>
    private void InitDataset(string path)
    {
        Debug.Log("NewsMarkerInitialiser.InitDataset1: " + path);

        bool datasetExistsFromFile = false;

        // A missing file ends the load with only a log line.
        datasetExistsFromFile = File.Exists(path);

        if (!datasetExistsFromFile)
        {
            Debug.Log("NewsMarkerInitialiser.InitDataset2.Don't haveSomeSortOfDatasetSomewhere: " + path);
            return;
        }

        string error_out = string.Empty;
        // STORAGE_ABSOLUTE makes Vuforia read the path as an absolute file path.
        DataSet activeDataSetInQCARState = DataSetHelper.SharedInstance.LoadDataSetAtPath(path, out error_out, DataSet.StorageType.STORAGE_ABSOLUTE);
        if (activeDataSetInQCARState != null)
        {
            Debug.Log("NewsMarkerInitialiser.InitDataset4.Successfully loaded dataset at: " + path);
        }
        else
        {
            Debug.Log("NewsMarkerInitialiser.InitDataset5.Failed to load dataset at: " + path + ". | " + error_out);
        }

        DataSetHelper.SharedInstance.ActivateDataSet(activeDataSetInQCARState, false);
    }

    /// <summary>
    /// Runs for every dataset the helper reports as loaded; a null dataset is ignored.
    /// </summary>
    private void MarkerDataSetDidChange(DataSet changedDataSet)
    {
        Debug.Log("EEARModuleMarkerAssigner.MarkerDataSetDidChange: " + (changedDataSet != null));
        if (changedDataSet != null)
        {
            // Attach the handler to all markers
            DataSetHelper.SharedInstance.AddEventHandlers<ElteraCSUTrackableEventHandler>(changedDataSet, false);

            TrackableBehaviour[] behaviours = DataSetHelper.SharedInstance.GetTrackableBehavioursInDataSet(changedDataSet);
            foreach (TrackableBehaviour behaviour in behaviours)
            {
                // Null entries are skipped before reparenting.
                if(behaviour != null)
                {
                    behaviour.transform.parent = MarkerParent;
                }
            }
        }
    }
}
