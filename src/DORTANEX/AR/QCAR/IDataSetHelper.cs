/*
 * Declares the QCAR data set operations as an interface: loading a data set from a path,
 * activating, deactivating and destroying data sets, listing them, and adding event handlers to
 * their trackables.
 */
namespace DORTANEX.AR.QCAR
{
	/// <summary>
	/// Every data set event below uses this signature; the handler gets the data set concerned.
	/// </summary>
	public delegate void StandardDataSetDelegate(DataSet dataSet);
	
	/// <summary>
	/// Loads, activates and destroys QCAR data sets, and puts event handlers on their trackables.
	/// </summary>
	public interface IDataSetHelper
	{
		// EVENTS //
		event StandardDataSetDelegate DataSetLoadedEvent;
		event StandardDataSetDelegate DataSetActivatedEvent;
		event StandardDataSetDelegate DataSetDeactivatedEvent;
		event StandardDataSetDelegate DataSetDestroyedEvent;
		
		
		// PUBLIC MEMBERS //
		DataSet LoadDataSetAtPath(string filePath, out string errorMsg, DataSet.StorageType pathType);
		bool DestroyDataSet(DataSet dataSet, bool destroyTrackables);
		bool DestroyAllInactiveDataSets(bool destroyTrackables);
		bool ActivateDataSet(DataSet toActivate, bool deactivateOtherDataSets);
		bool DeactivateDataSet(DataSet dataSet);
		bool DeactivateAllActiveDataSets();
		DataSet[] GetActiveDataSets();
		DataSet[] GetInactiveDataSets();
		TrackableBehaviour[] GetTrackableBehavioursInDataSet(DataSet fromDataSet);
		/// <summary>
		/// T must be a Unity Component that also implements ITrackableEventHandler; the plural form
		/// takes a whole data set instead of one trackable.
		/// </summary>
		T AddEventHandler<T>(TrackableBehaviour toTrackable, bool addIfDifferentHandlerExists) 
			where T : UnityEngine.Component, ITrackableEventHandler;
		T[] AddEventHandlers<T>(DataSet toTrackablesInDataSet, bool addIfDifferentHandlerExists) 
			where T : UnityEngine.Component, ITrackableEventHandler;
	}
}
