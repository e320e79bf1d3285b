using UnityEngine;
using System.Collections.Generic;

namespace DORTANEX.AR {

/// <summary>
/// An AR Module Manager (AMM) is responsible for monitoring trackable events and delegating work
/// to the appropriate AR Modules. It also serves as the public interface between the game's AR
/// system and its UI system.
/// </summary>
public class ARModuleManager : MonoBehaviour, IARModuleManager, IARModuleManagerStatus
{
	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARModuleManager Methods:
	// - - - - - - - - - - - - - - - - - - - - - - -
	// NOTE: public methods for IARModuleManager are implemented first.
	public void UpdateInternalState()
	{
		if (currentModule != null && currentModule.ShouldEnd) ShutDownCurrentModule();
	}// public void UpdateInternalState()
	
	/// <summary>
	/// Activate this instance.
	/// Activated manager will invoke ManagerActivatedEvent
	/// </summary>
	public void Activate()
	{ SetState(true); }// public void Activate()
	
	/// <summary>
	/// Deactivate this instance.
	/// Deactivated manager will invoke ManagerDeactivatedEvent
	/// </summary>
	public void Deactivate()
	{ SetState(false); }// public void Deactivate()
	
	/// <summary>
	/// Adds the module to the manager's list of handled modules.
	/// </summary>
	/// <param name="module">Module.</param>
	public void AddModule(IARModule module)
	{
		if (module != null && !moduleList.Contains(module)) moduleList.Add(module);
	}// public void AddModule(IARModule handler)
	
	/// <summary>
	/// Removes the module from the manager's list of handled modules.
	/// </summary>
	/// <param name="module">Module.</param>
	public void RemoveModule(IARModule module) { moduleList.Remove(module); }// public void RemoveModule(IARModule handler)
	
	
	public void EndCurrentModule(bool stopUpcomingModules)
	{
		if (stopUpcomingModules) {
			nextModule = null;
			nextTrackable = null;
		}
		
		ShutDownCurrentModule();
	}// public void EndCurrentModule(bool stopUpcomingModules)
	
	public void TrackableFound(IARTrackable trackable)
	{
		if (!isActive) return;
		
		//Ignore null trackable - allow for manager to have implementation of TrackableFound(trackable == null)
		if (trackable == null) return;
		
		//Keep track of which trackables are active.
		if (!trackedTrackables.Contains(trackable)) {
			trackedTrackables.Add(trackable);
			RaiseTrackableFoundEvent(trackable);
		}
		
		//Find a module that can handle this trackable.
		//We find a new module if:
		//- there's no current module or
		//- if the current module could be replaced by another module, but isn't the result for the new trackable.
		bool shouldFindNewModule =
			currentModule == null ||
			(currentModule.CanBeReplacedByOtherModule && currentTrackable != trackable);
		
		IARModule newModule = shouldFindNewModule ? FindModuleForTrackable(moduleList, trackable) : null;
		
		//If this trackable should use a new module (we found one who can handle it, and it's not already current),
		//store the new module and ask the old AR module to stop.
		if (newModule != null && newModule != currentModule) {
			nextModule = newModule;
			nextTrackable = trackable;
			ShutDownCurrentModule();
		}
		//Otherwise if the current module should handle this trackable, notify it that it's being found.
		else if (currentModule != null && currentTrackable == trackable) {
			currentModule.TrackingFound(currentTrackable);
		}
	}// public void TrackableFound(IARTrackable trackable)
	
	public void TrackableLost(IARTrackable trackable)
	{
		if (!isActive) return;
		
		//Ignore null trackable
		if (trackable == null) return;
		
		//Notify the current module it lost tracking.
		if (currentModule != null && currentTrackable == trackable) currentModule.TrackingLost(currentTrackable);
		
		//Don't start up a module for a trackable that we lost.
		if (nextModule != null && nextTrackable == trackable) {
			nextModule = null;
			nextTrackable = null;
		}
		
		//Keep track of trackables ourselves.
		if (trackedTrackables.Remove(trackable)) RaiseTrackableLostEvent(trackable);
	}// public void TrackableLost(IARTrackable trackable)
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARManager Queries:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public IARModule CurrentModule { get { return currentModule; } }
	public IARTrackable CurrentTrackable { get { return currentTrackable; } }
	public bool HasCurrentModule { get { return currentModule != null; } }
	
	public bool IsActive { get { return isActive; } }
	
	public bool IsLoadingModule { get { return currentModule != null ? currentModule.IsLoading : false; } }
	public bool IsUnloadingModule { get { return currentModule != null ? currentModule.IsUnloading : false; } }
	
	public bool IsTracking { get { return trackedTrackables.Contains(currentTrackable); } }
	
	public float ModuleLoadProgress { get {
		return currentModule != null ? currentModule.LoadProgress : 0f ;
	} }
	
	public float ModuleUnloadProgress { get {
		return currentModule != null ? currentModule.UnloadProgress : 0f ;
	} }
	
	public IARModule[] Modules { get {
		return moduleList.ToArray();
	} }

	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARModuleManager Events:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public event ARModuleManagerDelegate ManagerActivatedEvent;
	public event ARModuleManagerDelegate ManagerDeactivatedEvent;
	
	public event ARModuleDelegate CurrentModuleChangedEvent;
	
	public event ARModuleDelegate ModuleLoadedEvent;
	public event ARModuleDelegate ModuleStartedEvent;
	public event ARModuleDelegate ModuleEndedEvent;
	public event ARModuleDelegate ModuleUnloadedEvent;
	
	public event ARTrackableDelegate TrackableFoundEvent;
	public event ARTrackableDelegate TrackableLostEvent;

	// - - - - - - - - - - - - - - - - - - - - - - -
	// Logic Flow:
	// - - - - - - - - - - - - - - - - - - - - - - -
	void Update()
	{ UpdateInternalState(); }
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Activation and Deactivation:
	// - - - - - - - - - - - - - - - - - - - - - - -
	private void SetState(bool toActive)
	{
		if (isActive == toActive) return;

		isActive = toActive;

		if (isActive) {
			RaiseManagerActivatedEvent(this);
		}
		else {
			nextModule = null;
			nextTrackable = null;

			while (trackedTrackables.Count > 0) {
				IARTrackable trackable = trackedTrackables[0];

				if (trackable != null) {
					if (currentModule != null && currentTrackable == trackable) {
						currentModule.TrackingLost(currentTrackable);
					}

					RaiseTrackableLostEvent(trackable);
				}

				trackedTrackables.RemoveAt(0);
			}

			ShutDownCurrentModule();
			RaiseManagerDeactivatedEvent(this);
		}
	}// private void SetState(bool toActive)
	
	private void SetCurrentModuleToNext()
	{
		SetCurrentModuleAndTrackable(nextModule, nextTrackable);
		nextModule = null;
		nextTrackable = null;
	}// private void SetCurrentModuleToNext()
	
	private void SetCurrentModuleAndTrackable(IARModule toModule, IARTrackable trackable)
	{
		if (toModule != currentModule) {
			if (currentModule != null) {
				currentModule.ModuleLoadedEvent -= OnCurrentModuleLoadedEvent;
				currentModule.ModuleStartedEvent -= OnCurrentModuleStartedEvent;
				currentModule.ModuleEndedEvent -= OnCurrentModuleEndedEvent;
				currentModule.ModuleUnloadedEvent -= OnCurrentModuleUnloadedEvent;
			}

			currentModule = toModule;
			currentTrackable = trackable;

			if (currentModule != null) {
				currentModule.ModuleLoadedEvent += OnCurrentModuleLoadedEvent;
				currentModule.ModuleStartedEvent += OnCurrentModuleStartedEvent;
				currentModule.ModuleEndedEvent += OnCurrentModuleEndedEvent;
				currentModule.ModuleUnloadedEvent += OnCurrentModuleUnloadedEvent;
				currentModule.LoadModule();

				// Initialize the new module with the current state of the trackable, since it might
				// have become tracked before the module was switched in.
				if (trackedTrackables.Contains(currentTrackable)) {
					currentModule.TrackingFound(currentTrackable);
				} else {
					currentModule.TrackingLost(null);
				}
			}

			RaiseCurrentModuleChangedEvent(currentModule);
		}
	}// private void SetCurrentModuleAndTrackable(IARModule toModule, IARTrackable trackable)
	
	private void ShutDownCurrentModule()
	{
		if (currentModule != null && !currentModule.IsUnloading) {
			currentModule.EndModule();
		}
		else if (currentModule == null) {
			SetCurrentModuleToNext();
		}
	}// private void ShutDownCurrentModule()
	
	/// <summary>
	/// Iterate through all modules during search for a module capable of handling the trackable.
	/// If a module is found, return it
	/// </summary>
	/// <returns>The module for trackable.</returns>
	/// <param name="modules">Modules.</param>
	/// <param name="trackable">Trackable.</param>
	private static IARModule FindModuleForTrackable(IEnumerable<IARModule> modules, IARTrackable trackable)
	{
		if (modules == null) return null;

		if (trackable == null) return null;

		foreach (IARModule module in modules) {
			if (module != null && module.CanHandleTrackable(trackable)) return module;
		}

		return null;
	}// private IARModule FindModuleForTrackable(IEnumerable<IARModule> handlers, IARTrackable trackable)
	
	private void OnCurrentModuleUnloadedEvent(IARModule module)
	{
		RaiseModuleUnloadedEvent(currentModule);
		SetCurrentModuleToNext();
	}
	
	private void OnCurrentModuleEndedEvent (IARModule module)
	{
		RaiseModuleEndedEvent(currentModule);
		currentModule.UnloadModule();
	}
	
	private void OnCurrentModuleStartedEvent (IARModule module)
	{
		RaiseModuleStartedEvent(currentModule);
	}
	
	private void OnCurrentModuleLoadedEvent (IARModule module)
	{
		RaiseModuleLoadedEvent(currentModule);
		currentModule.StartModule();
	}
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Event Dispatch:
	// - - - - - - - - - - - - - - - - - - - - - - -
	private void RaiseManagerActivatedEvent(IARModuleManager manager)
	{ if (ManagerActivatedEvent != null) ManagerActivatedEvent(manager); }
	
	private void RaiseManagerDeactivatedEvent(IARModuleManager manager)
	{ if (ManagerDeactivatedEvent != null) ManagerDeactivatedEvent(manager); }
 
 	private void RaiseCurrentModuleChangedEvent(IARModule module)
	{ if (CurrentModuleChangedEvent != null) CurrentModuleChangedEvent(module); }
	
	private void RaiseModuleLoadedEvent(IARModule module)
	{ if (ModuleLoadedEvent != null) ModuleLoadedEvent(module); }
	
 	private void RaiseModuleStartedEvent(IARModule module)
	{ if (ModuleStartedEvent != null) ModuleStartedEvent(module); }
	
	private void RaiseModuleEndedEvent(IARModule module)
	{ if (ModuleEndedEvent != null) ModuleEndedEvent(module); }
	
	private void RaiseModuleUnloadedEvent(IARModule module)
	{ if (ModuleUnloadedEvent != null) ModuleUnloadedEvent(module); }
	
	private void RaiseTrackableFoundEvent(IARTrackable trackable)
	{ if (TrackableFoundEvent != null) TrackableFoundEvent( trackable ); }
	
	private void RaiseTrackableLostEvent(IARTrackable trackable)
	{ if (TrackableLostEvent != null) TrackableLostEvent( trackable ); }

	// - - - - - - - - - - - - - - - - - - - - - - -
	// Private Data:
	// - - - - - - - - - - - - - - - - - - - - - - -
	private bool isActive = true;
	
	private List<IARModule> moduleList = new List<IARModule>();
	private List<IARTrackable> trackedTrackables = new List<IARTrackable>();
	
	private IARModule currentModule;
	private IARModule nextModule;
	
	private IARTrackable currentTrackable;
	private IARTrackable nextTrackable;
}// public class ARModuleManager

}// namespace DORTANEX.AR
