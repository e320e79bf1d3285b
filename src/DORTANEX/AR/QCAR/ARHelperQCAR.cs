/*
 * Wraps the image tracker behind one lazily created shared helper that loads, activates,
 * deactivates and destroys data sets, and raises a matching event after each success. Loading runs
 * an iterator to completion on the calling thread and turns any exception into an error message.
 * The helper also finds the trackable behaviours belonging to a data set by matching trackable
 * IDs, and attaches handler components to them. QCARHelper gives static read-outs of the manager's
 * state, camera and world centre, and falls back to false, null or the zero vector when the
 * manager instance is absent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DORTANEX.Debugging;
using System;


namespace DORTANEX.AR.QCAR
{
	/// <summary>
	/// Holds one helper for the whole program. Only this class can set the private cache, and
	/// nothing here clears it, so every caller after the first gets the same object and the same
	/// event subscribers.
	/// </summary>
	public class DataSetHelper
	{	
		// CACHED INSTANCES //
		private static IDataSetHelper cachedInstance;
		
		
		// SHARED INSTANCE //
		public static IDataSetHelper SharedInstance
		{
			get {
				// Create a new shared instance of our dataset helper
				if(cachedInstance == null)
				{
					cachedInstance = new DataSetHelperImpl();
				}
				
				return cachedInstance;
			}
		}
	}
	
	
	/// <summary>
	/// Every operation first checks for null input and a missing tracker and returns false or an
	/// empty result in those cases, so callers get no exceptions from them, only return values.
	/// </summary>
	public class DataSetHelperImpl : IDataSetHelper
	{	
		// EVENTS //
		public event StandardDataSetDelegate DataSetLoadedEvent;
		/// <summary>
		/// These events, like the loaded event, fire only after the matching tracker call succeeds,
		/// and they pass the affected data set.
		/// </summary>
		public event StandardDataSetDelegate DataSetActivatedEvent;
		public event StandardDataSetDelegate DataSetDeactivatedEvent;
		public event StandardDataSetDelegate DataSetDestroyedEvent;
		
		
		// PRIVATE MEMBERS //
		private ImageTracker cachedImageTracker;
		

		// CONSTRUCTORS //
		public DataSetHelperImpl()
		{	
			
		}
		
		
		// PROPERTIES //
		private ImageTracker imageTracker
		{
			// Fetches the tracker on first use, creating it if it does not exist yet, and caches
			// it. While both calls return null, each access tries again.
			get { 
				if(cachedImageTracker == null)
				{
					cachedImageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
					
					if(cachedImageTracker == null)
					{
						cachedImageTracker = TrackerManager.Instance.InitTracker<ImageTracker>();
					}
				}
				
				return cachedImageTracker;
			}
		}
		
		
		// PUBLIC MEMBERS //
		public DataSet LoadDataSetAtPath(string filePath, out string errorMsg, DataSet.StorageType pathType)
		{
			errorMsg = null;
			DataSet ret = null;
			
			// The callback is the only way the iterator hands back the loaded set, because its
			// yielded values are ignored.
			StandardDataSetDelegate cbDelegate = delegate (DataSet loadedDataSet){
				ret = loadedDataSet;
			};
			
			// Load using iterator. Can only get value if using a delegate callback.
			IEnumerator enumerator = LoadDataSetOperation(filePath, pathType, cbDelegate);
			while(enumerator != null)
			{
				try
				{
					// The first MoveNext stops at the leading yield. The second runs the whole
					// load and returns false, so the loop ends after two steps unless an exception
					// ends it sooner, with ret still null.
					bool hasMore = enumerator.MoveNext();
					
					if(!hasMore)
					{
						enumerator = null;
					}
				}
				catch(Exception e)
				{
					errorMsg = e.Message;
					enumerator = null;
				}
			}
			
			// The loaded event is raised here, after the loop, so a failed load raises nothing.
			if(ret != null)
			{
				RaiseDataSetLoadedEvent(ret);
			}
			
			return ret;
		}
		
		public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables)
		{	
			if(dataSet == null)
			{
				return false;
			}
			
			if(imageTracker == null)
			{
				return false;
			}
			
			if(!imageTracker.DestroyDataSet(dataSet, destroyTrackables))
			{
				return false;
			}
			
			RaiseDataSetDestroyedEvent(dataSet);
			
			return true;
		}
		
		public bool DestroyAllInactiveDataSets(bool destroyTrackables)
		{
			// The inactive sets are gathered before any is destroyed, so the list does not change
			// while it is walked. A failure does not stop the loop, but it makes the result false.
			// An empty list returns true.
			DataSet[] inactiveDataSets 	= GetInactiveDataSets();
			bool allSuccessful 			= true;
			
			for (int i = 0; i < inactiveDataSets.Length; i++) 
			{
				DataSet dataSet = inactiveDataSets[i];
				
				bool success = DestroyDataSet(dataSet, destroyTrackables);
				
				if(!success)
				{
					allSuccessful = false;
				}
			}
			
			return allSuccessful;
		}
		
		/// <summary>
		/// When deactivateOtherDataSets is true, the other active sets are deactivated first, each
		/// raising its own event, and then toActivate is activated.
		/// </summary>
		public bool ActivateDataSet(DataSet toActivate, bool deactivateOtherDataSets)
		{	
			if(toActivate == null)
			{
				return false;
			}
			
			if(imageTracker == null)
			{
				return false;
			}
			
			if(deactivateOtherDataSets)
			{
				IEnumerable<DataSet> activeDataSets = imageTracker.GetActiveDataSets();
				// Sets are gathered into a separate list and deactivated afterwards, so the
				// tracker's active enumeration is not changed while it is being walked.
				List<DataSet> setsToDeactivate      = new List<DataSet>();
				
				if(activeDataSets != null)
				{
					foreach(DataSet dataSet in activeDataSets)
					{
						// Sets are compared by Path, so any other active set loaded from the same
						// path as toActivate stays active.
						if(dataSet != null &&
						   dataSet.Path != toActivate.Path)
						{
							setsToDeactivate.Add(dataSet);
						}
					}
					
					for(int i = 0; i < setsToDeactivate.Count; i ++)
					{
						DeactivateDataSet(setsToDeactivate[i]);
					}
				}
			}
		
			// Activate the provided dataset
			if(!imageTracker.ActivateDataSet(toActivate))
			{
				// Sets that were already deactivated above stay deactivated even when this
				// activation fails.
				return false;
			}
			
			RaiseDataSetActivatedEvent(toActivate);
			
			return true;
		}
		
		public bool DeactivateDataSet(DataSet dataSet)
		{
			if(dataSet == null)
			{
				return false;
			}
			
			if(imageTracker == null)
			{
				return false;
			}
			
			if(!imageTracker.DeactivateDataSet(dataSet))
			{
				return false;
			}
		
			RaiseDataSetDeactivatedEvent(dataSet);
			
			return true;
		}
		
		public bool DeactivateAllActiveDataSets()
		{
			// The snapshot is taken first, and the result is false if any one deactivation fails.
			DataSet[] activeDataSets 	= GetActiveDataSets();
			bool allSuccessful 			= true;
			
			for (int i = 0; i < activeDataSets.Length; i++) 
			{
				DataSet dataSet = activeDataSets[i];
				
				bool success = DeactivateDataSet(dataSet);
				
				if(!success)
				{
					allSuccessful = false;
				}
			}
			
			return allSuccessful;
		}
		
		public DataSet[] GetActiveDataSets()
		{
			List<DataSet> activeDataSets = new List<DataSet>();
			
			if(imageTracker != null)
			{
				// Returns an empty array rather than null when no tracker is available.
				activeDataSets.AddRange(imageTracker.GetActiveDataSets());
			}
			
			
			return activeDataSets.ToArray();
		}
		
		public DataSet[] GetInactiveDataSets()
		{
			List<DataSet> inactiveDataSets = new List<DataSet>();
			
			if(imageTracker != null)
			{
				IEnumerable<DataSet> allDataSets    = imageTracker.GetDataSets();
				IEnumerable<DataSet> activeDataSets = imageTracker.GetActiveDataSets();
				
				// A set counts as inactive when no active set has the same Path. The active sets
				// are scanned once for each set.
				foreach(DataSet dataSet in allDataSets)
				{
					// The copy gives the lambda its own variable for each iteration, which older
					// C# compilers did not do for foreach variables.
					DataSet ds = dataSet;
					if(!activeDataSets.Any(delegate(DataSet d) 
					                       {
												return (d.Path == ds.Path);
					                       }))
					{
						// Does not exist in both. Add. 
						inactiveDataSets.Add(ds);
					}
				}
			}
			
			return inactiveDataSets.ToArray();
		}
		
		public TrackableBehaviour[] GetTrackableBehavioursInDataSet(DataSet fromDataSet)
		{
			List<TrackableBehaviour> trackableBehaviours = new List<TrackableBehaviour>();
			
			if(fromDataSet != null)
			{
				IEnumerable<Trackable> sourceTrackables				= fromDataSet.GetTrackables();
				IEnumerable<TrackableBehaviour> allTrackableBehaviours  = null;
				
				// Checks each known behaviour against each trackable in the set and matches them
				// by trackable ID.
				StateManager stateManager = TrackerManager.Instance.GetStateManager();
				if(stateManager != null)
				{
					allTrackableBehaviours = stateManager.GetTrackableBehaviours();
				}
				
				if(allTrackableBehaviours != null)
				{
					
					foreach(TrackableBehaviour behaviour in allTrackableBehaviours)
					{
						if(behaviour != null)
						{
							foreach(Trackable trackable in sourceTrackables)
							{
								if(trackable != null)
								{
									try
									{
										// Reading behaviour.Trackable.ID throws if the behaviour
										// has no trackable. That exception is logged and the scan
										// goes on with the next trackable.
										if(trackable.ID == behaviour.Trackable.ID)
										{
											trackableBehaviours.Add(behaviour);
											continue;
										}
									}
									catch(Exception e)
									{
										Debug.LogWarning("Failed to convert " + trackable.Name + " to TrackableBehaviour. " + trackable.GetType() + ". " + e.Message);
									}
								}
							}
						}
					}
				}
			}
			
			return trackableBehaviours.ToArray();
		}
		
		/// <summary>
		/// Returns the existing T component if there is one. Otherwise it adds a T, unless
		/// addIfDifferentHandlerExists is false and another ITrackableEventHandler component is
		/// already on the object, in which case it returns null.
		/// </summary>
		public T AddEventHandler<T>(TrackableBehaviour toTrackable, bool addIfDifferentHandlerExists) 
			where T : Component, ITrackableEventHandler
		{
			if(toTrackable == null)
			{
				return null;
			}
			
			GameObject go = toTrackable.gameObject;
			T handler = go.GetComponent<T>();
			
			bool addNew = handler == null;
			
			if(addNew &&
			   !addIfDifferentHandlerExists)
			{
				Component anyHandler = go.GetComponent(typeof(ITrackableEventHandler));
				addNew = anyHandler == null;
			}
			
			if(addNew)
			{
				handler = go.AddComponent<T>();
			}
			
			return handler;
		}
		
		public T[] AddEventHandlers<T>(DataSet toTrackablesInDataSet, bool addIfDifferentHandlerExists) 
			where T : Component, ITrackableEventHandler
		{
			// Behaviours skipped by AddEventHandler's rule are left out, so the result can be
			// shorter than the set's behaviours.
			TrackableBehaviour[] trackableBehaviours = GetTrackableBehavioursInDataSet(toTrackablesInDataSet);
			List<T> handlers = new List<T>();
			
			for (int i = 0; i < trackableBehaviours.Length; i++) 
			{
				TrackableBehaviour behaviour = trackableBehaviours[i];
				
				if(behaviour != null)
				{
					T handler = AddEventHandler<T>(behaviour, addIfDifferentHandlerExists);
					
					if(handler != null)
					{
						handlers.Add(handler);
					}
				}
			}
			
			return handlers.ToArray();
		}
		
		
		// PRIVATE MEMBERS //
		private IEnumerator LoadDataSetOperation(string filePath, DataSet.StorageType pathType, StandardDataSetDelegate loadCompleteCB)
		{
			// Nothing after this yield runs until the second MoveNext, and every failure after it
			// reaches the caller as an exception thrown from MoveNext.
			yield return false;
			
			if(loadCompleteCB == null)
			{
				throw new Exception( String.Format( "Failed to provide a callback for {0}." , filePath));
			}
			
			if(!DataSet.Exists(filePath, pathType))
			{
				throw new Exception( String.Format( "Data set at {0} does not exist." , filePath)); 
			}
			
			if(imageTracker == null)
			{
				throw new Exception( String.Format( "Failed to get an ImageTracker {0}." , filePath)); 
			}
			
			DataSet dataSet = imageTracker.CreateDataSet();
			
			if(!dataSet.Load(filePath, pathType))
			{
				// A created set that fails to load is destroyed again, so it does not stay in the
				// tracker.
				imageTracker.DestroyDataSet(dataSet, false);
				throw new Exception( String.Format( "Failed to load DataSet at {0}." , filePath)); 
			}
			
			loadCompleteCB.Invoke(dataSet);
		}
		
		private void RaiseDataSetLoadedEvent(DataSet dataSet)
		{
			if(DataSetLoadedEvent != null)
			{
				DataSetLoadedEvent.Invoke(dataSet);
			}
		}
		
		private void RaiseDataSetActivatedEvent(DataSet dataSet)
		{
			if(DataSetActivatedEvent != null)
			{
				DataSetActivatedEvent.Invoke(dataSet);
			}
		}
		
		private void RaiseDataSetDeactivatedEvent(DataSet dataSet)
		{
			if(DataSetDeactivatedEvent != null)
			{
				DataSetDeactivatedEvent.Invoke(dataSet);
			}
		}
		
		private void RaiseDataSetDestroyedEvent(DataSet dataSet)
		{
			if(DataSetDestroyedEvent != null)
			{
				DataSetDestroyedEvent.Invoke(dataSet);
			}
		}
	}
	
	/// <summary>
	/// Each property reads the manager instance when it is called, so the results change as the
	/// manager starts up.
	/// </summary>
	public class QCARHelper
	{
		// CONSTRUCTORS //
		public QCARHelper()
		{			
		}
		
		
		// PROPERTIES //
		public static bool Initialized
		{
			get { 
				if(QCARManager.Instance != null)
				{
					return QCARManager.Instance.Initialized;	
				}
				return false;
			}
		}
		
		public static Camera ARCam
		{
			get { 
				if(QCARManager.Instance != null)
				{
					return 	QCARManager.Instance.ARCamera;
				}
				return null;
			}
		}
		
		public static TrackableBehaviour WorldCentreTrackable
		{
			get { 
				if(QCARManager.Instance != null)
				{
					return 	QCARManager.Instance.WorldCenter;
				}
				return null;
			}
		}
		
		public static Vector3 CurrentCameraPos
		{
			get {
				Camera ARCam = QCARHelper.ARCam;
				
				if(ARCam != null)
				{ 	
					return ARCam.transform.position;
				}
				
				return Vector3.zero;
			}
		}
		
		public static Vector3 CurrentWorldCentrePos
		{
			get {
				TrackableBehaviour t = WorldCentreTrackable;
				
				if(t != null)
				{ 	
					return t.transform.position;
				}
				
				return Vector3.zero;
			}
		}
		
		public static Vector3 CentreCameraOffset
		{
			get {
				// A missing camera or world centre counts as the origin. For example, a camera at
				// (1,2,3) with no world centre gives (1,2,3).
				return (CurrentCameraPos - CurrentWorldCentrePos);
			}
		}
		
		public static bool DrawCameraFeed
		{
			get {
				
				// Reads as false and ignores writes until the manager reports that it is
				// initialized.
				if(!Initialized)
				{
					return false;
				}
				
				return QCARManager.Instance.DrawVideoBackground;
			}
			
			set {
				
				if(!Initialized)
				{
					return;
				}
				
				QCARManager.Instance.DrawVideoBackground = value;
			}
		}
		
		public static bool SetState(bool toState)
		{
			if(!Initialized)
			{
				return false;
			}
		
			// Sets enabled on the QCARBehaviour of the AR camera. The returned true only means the
			// manager was initialized.
			QCARBehaviour qcarBehav = QCARHelper.GetQCARBehaviour();
			
			if(toState)
			{
				qcarBehav.enabled = toState;
			}
			else
			{
				qcarBehav.enabled = toState;
			}
			
			return true;
		}
		
		public static bool State
		{
			get {
				if(!Initialized)
				{
					return false;
				}
				
				// Returns false when the manager is not initialized or the camera has no
				// QCARBehaviour, and otherwise returns the component's enabled flag.
				QCARBehaviour qcarBehav = QCARHelper.GetQCARBehaviour();
				
				if(qcarBehav == null)
				{
					return false;
				}
				
				return qcarBehav.enabled;
			}
		}
		
		
		// PRIVATE MEMBERS //
		private static QCARBehaviour GetQCARBehaviour()
		{
			// Looks the component up on the AR camera on every call, without caching it.
			Camera ARCam = QCARHelper.ARCam;
		
			if(ARCam != null)
			{
				return ARCam.GetComponent<QCARBehaviour>();
			}
			
			return null;
		}
	}
}
