// Stand-in for Vuforia's trackables (the AR device and its SDK are not rebuilt): a trackable has a
// name and a status, and its registered handlers hear each change. The host's found/lost commands
// report a trackable found or lost by its name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract partial class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN = -3, UNDEFINED = -2, NOT_FOUND = -1, DETECTED = 1, TRACKED = 2, EXTENDED_TRACKED = 3 }

	public string mTrackableName = "";
	Status status = Status.UNKNOWN;
	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

	public string TrackableName { get { return mTrackableName; } }
	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { if (!handlers.Contains(handler)) handlers.Add(handler); }

	/// <summary>The tracker's report of a new status: every registered handler hears it.</summary>
	public void OnTrackerUpdate(Status newStatus)
	{
		Status previous = status;
		status = newStatus;
		foreach (ITrackableEventHandler handler in handlers.ToList()) handler.OnTrackableStateChanged(previous, newStatus);
	}

	/// <summary>Host: the AR device finds (tracks) or loses the trackables of this name.</summary>
	public static int Report(string trackableName, bool found)
	{
		TrackableBehaviour[] matches = FindObjectsOfType<TrackableBehaviour>().Where(t => t.TrackableName == trackableName).ToArray();
		foreach (TrackableBehaviour t in matches) t.OnTrackerUpdate(found ? Status.TRACKED : Status.NOT_FOUND);
		return matches.Length;
	}
}

public abstract partial class DataSetTrackableBehaviour : TrackableBehaviour { }
public abstract partial class ImageTargetAbstractBehaviour : DataSetTrackableBehaviour { }
