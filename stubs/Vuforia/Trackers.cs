// Stand-in for Vuforia's tracker side (the AR device and its SDK are not rebuilt): the tracker
// manager with its image tracker and state manager, data sets read from a data-set XML (one
// trackable behaviour per target it names, made through BehaviourComponentFactory), the AR
// camera's manager, the camera device and the runtime check.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public interface Trackable
{
	string Name { get; }
	int ID { get; }
}

class TrackableImpl : Trackable
{
	static int lastID;
	public string Name { get; private set; }
	public int ID { get; private set; }
	public TrackableImpl(string name) { Name = name; ID = ++lastID; }
}

public abstract partial class TrackableBehaviour
{
	Trackable trackable;
	/// <summary>A target placed in the scene stands for one of the app's own data set: its trackable bears its name.</summary>
	public Trackable Trackable { get { return trackable ?? (trackable = new TrackableImpl(TrackableName)); } }
	internal void SetTrackable(Trackable t) { trackable = t; mTrackableName = t.Name; }
}

public class DataSet
{
	public enum StorageType { STORAGE_ABSOLUTE = 2 }

	readonly List<Trackable> trackables = new List<Trackable>();
	public string Path { get; private set; }

	/// <summary>A data set is its XML and the DAT file beside it.</summary>
	public static bool Exists(string path, StorageType storageType)
	{
		return File.Exists(path) && File.Exists(System.IO.Path.ChangeExtension(path, ".dat"));
	}

	/// <summary>Reads the XML's targets and adds a behaviour for each through the factory.</summary>
	public bool Load(string path, StorageType storageType)
	{
		if (!Exists(path, storageType)) return false;
		XElement[] targets;
		try { targets = XDocument.Load(path).Descendants().Where(e => e.Name.LocalName == "ImageTarget" || e.Name.LocalName == "MultiTarget" || e.Name.LocalName == "CylinderTarget").ToArray(); }
		catch (System.Xml.XmlException) { return false; }
		Path = path;
		IBehaviourComponentFactory factory = BehaviourComponentFactory.Instance;
		foreach (XElement target in targets)
		{
			var trackable = new TrackableImpl((string)target.Attribute("name") ?? "");
			trackables.Add(trackable);
			if (factory == null) continue;
			GameObject go = new GameObject(trackable.Name);
			TrackableBehaviour behaviour = target.Name.LocalName == "ImageTarget" ? factory.AddImageTargetBehaviour(go)
				: target.Name.LocalName == "MultiTarget" ? (TrackableBehaviour)factory.AddMultiTargetBehaviour(go) : factory.AddCylinderTargetBehaviour(go);
			if (behaviour != null) behaviour.SetTrackable(trackable);
		}
		Host.Print("data set loaded: " + path + " (" + string.Join(", ", trackables.Select(t => t.Name)) + ")");
		return true;
	}

	public IEnumerable<Trackable> GetTrackables() { return trackables; }
}

public abstract class Tracker { }

public class ImageTracker : Tracker
{
	readonly List<DataSet> dataSets = new List<DataSet>(), active = new List<DataSet>();

	public DataSet CreateDataSet() { var d = new DataSet(); dataSets.Add(d); return d; }
	public bool ActivateDataSet(DataSet dataSet) { if (!dataSets.Contains(dataSet)) return false; if (!active.Contains(dataSet)) active.Add(dataSet); return true; }
	public bool DeactivateDataSet(DataSet dataSet) { return active.Remove(dataSet); }
	public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables)
	{
		if (active.Contains(dataSet) || !dataSets.Remove(dataSet)) return false;
		if (destroyTrackables)
			foreach (TrackableBehaviour b in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Where(b => dataSet.GetTrackables().Contains(b.Trackable)))
				Object.Destroy(b.gameObject);
		return true;
	}
	public IEnumerable<DataSet> GetActiveDataSets() { return active.ToList(); }
	public IEnumerable<DataSet> GetDataSets() { return dataSets.ToList(); }
}

public class StateManager
{
	public IEnumerable<TrackableBehaviour> GetTrackableBehaviours() { return Object.FindObjectsOfType<TrackableBehaviour>(); }
}

public class TrackerManager
{
	public static readonly TrackerManager Instance = new TrackerManager();
	ImageTracker imageTracker;
	readonly StateManager stateManager = new StateManager();

	public T GetTracker<T>() where T : Tracker { return imageTracker as T; }
	public T InitTracker<T>() where T : Tracker
	{
		if (typeof(T) == typeof(ImageTracker) && imageTracker == null) imageTracker = new ImageTracker();
		return GetTracker<T>();
	}
	public StateManager GetStateManager() { return stateManager; }
}

/// <summary>The AR camera's state: started by the QCARBehaviour on the AR camera.</summary>
public class QCARManager
{
	public static readonly QCARManager Instance = new QCARManager();
	public bool Initialized { get; private set; }
	public Camera ARCamera { get; private set; }
	/// <summary>The camera is the world centre: no trackable is.</summary>
	public TrackableBehaviour WorldCenter { get { return null; } }
	public bool DrawVideoBackground = true;

	internal void Started(Camera camera) { ARCamera = camera; Initialized = true; }
	internal void Stopped(Camera camera) { if (ARCamera == camera) { ARCamera = null; Initialized = false; } }
}

public class CameraDevice
{
	public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
	public static readonly CameraDevice Instance = new CameraDevice();
	public bool SetFocusMode(FocusMode mode) { return true; }
}

public static class QCARRuntimeUtilities
{
	/// <summary>The AR camera runs on the device; the editor here has none.</summary>
	public static bool IsQCAREnabled() { return !Application.isEditor; }
}
