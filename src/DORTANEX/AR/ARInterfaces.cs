using UnityEngine;

namespace DORTANEX.AR {

/// <summary>
/// Something an AR module can be placed on: a tracked marker, seen through whichever AR library finds it.
/// </summary>
public interface IARTrackable
{
	GameObject GameObject { get; }
	string Name { get; }
	string ID { get; }
}// public interface IARTrackable

/// <summary>
/// A piece of AR content that the manager loads, starts, ends and unloads for a trackable.
/// </summary>
public interface IARModule
{
	bool CanHandleTrackable(IARTrackable trackable);
	bool CanBeReplacedByOtherModule { get; }
	bool ShouldEnd { get; }
	
	void StartModule();
	void EndModule();
	void TrackingFound(IARTrackable trackable);
	void TrackingLost(IARTrackable trackable);
	void LoadModule();
	void UnloadModule();
	
	bool IsLoading { get; }
	bool IsUnloading { get; }
	float LoadProgress { get; }
	float UnloadProgress { get; }
	
	event ARModuleDelegate ModuleLoadedEvent;
	event ARModuleDelegate ModuleStartedEvent;
	event ARModuleDelegate ModuleEndedEvent;
	event ARModuleDelegate ModuleUnloadedEvent;
}// public interface IARModule

public interface IARModuleManager
{
	void UpdateInternalState();
	void Activate();
	void Deactivate();
	void AddModule(IARModule module);
	void RemoveModule(IARModule module);
	void EndCurrentModule(bool stopUpcomingModules);
	void TrackableFound(IARTrackable trackable);
	void TrackableLost(IARTrackable trackable);
	
	event ARModuleManagerDelegate ManagerActivatedEvent;
	event ARModuleManagerDelegate ManagerDeactivatedEvent;
	event ARModuleDelegate CurrentModuleChangedEvent;
	event ARModuleDelegate ModuleLoadedEvent;
	event ARModuleDelegate ModuleStartedEvent;
	event ARModuleDelegate ModuleEndedEvent;
	event ARModuleDelegate ModuleUnloadedEvent;
	event ARTrackableDelegate TrackableFoundEvent;
	event ARTrackableDelegate TrackableLostEvent;
}// public interface IARModuleManager

public interface IARModuleManagerStatus
{
	IARModule CurrentModule { get; }
	IARTrackable CurrentTrackable { get; }
	bool HasCurrentModule { get; }
	bool IsActive { get; }
	bool IsLoadingModule { get; }
	bool IsUnloadingModule { get; }
	bool IsTracking { get; }
	float ModuleLoadProgress { get; }
	float ModuleUnloadProgress { get; }
	IARModule[] Modules { get; }
}// public interface IARModuleManagerStatus

public delegate void ARModuleDelegate(IARModule module);
public delegate void ARModuleTrackableDelegate(IARModule module, IARTrackable trackable);
public delegate void ARModuleManagerDelegate(IARModuleManager manager);
public delegate void ARTrackableDelegate(IARTrackable trackable);

}// namespace DORTANEX.AR
