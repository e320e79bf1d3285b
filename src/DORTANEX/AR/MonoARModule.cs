/*
 * Base for AR modules. Each IARModule member is implemented explicitly and forwards to a protected
 * virtual hook, then raises the matching event, so subclasses override hooks without handling
 * events. Loading and unloading run as IEnumerators advanced one MoveNext per pump. When one
 * finishes, its progress is set to 1, its completed flag is set, the operation is cleared and the
 * Loaded or Unloaded event is raised. ARModuleManager chains these events: loaded leads to
 * StartModule, ended leads to UnloadModule, and unloaded lets the next module take over.
 */
using UnityEngine;
using System.Collections;

namespace DORTANEX.AR {

/// <summary>
/// MonoARModule is a convenient base class that you can use to get up and running with developing
/// your own AR modules.
/// </summary>
public class MonoARModule : MonoBehaviour, IARModule
{
	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARModule Properties:
	// - - - - - - - - - - - - - - - - - - - - - - -
	bool IARModule.CanHandleTrackable(IARTrackable trackable)
	{ return CanHandleTrackable(trackable); }
	
	bool IARModule.CanBeReplacedByOtherModule
	{ get { return CanBeReplacedByOtherModule; } }
	
	bool IARModule.ShouldEnd
	{ get { return ShouldEnd; } }
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARModule Methods:
	// - - - - - - - - - - - - - - - - - - - - - - -
	void IARModule.StartModule()
	{
		StartModule();
		RaiseModuleStartedEvent(this);
	}// void IARModule.StartModule()
	
	void IARModule.EndModule()
	{
		EndModule();
		RaiseModuleEndedEvent(this);
	}// void IARModule.EndModule()
	
	/// <summary>
	/// The hook runs before the GameObject is activated, so overrides see the object in its earlier
	/// active state.
	/// </summary>
	void IARModule.TrackingFound(IARTrackable trackable)
	{
		TrackingFound(trackable);
		RaiseTrackingFoundEvent(this, trackable);
		
		//Allow a module to toggle whether it should be active when the trackable is found.
		if (ShouldActivateOnTrackingFound) gameObject.SetActive(true);
	}// void IARModule.TrackingFound(IARTrackable trackable)
	
	/// <summary>
	/// ARModuleManager passes null here when a newly current module's trackable is not being
	/// tracked, so hooks must accept null.
	/// </summary>
	void IARModule.TrackingLost(IARTrackable trackable)
	{
		TrackingLost(trackable);
		RaiseTrackingLostEvent(this, trackable);
		
		//Allow a module to toggle whether it should be deactivated when the trackable is lost.
		if (ShouldDeactivateOnTrackingLost) gameObject.SetActive(false);
	}// void IARModule.TrackingLost(IARTrackable trackable)
	
	/// <summary>
	/// Resets progress and completion, then pumps once right away. Without a LoadOperation, the
	/// empty iterator ends on that first MoveNext, so ModuleLoadedEvent is raised before LoadModule
	/// returns. Listeners must therefore subscribe beforehand, as ARModuleManager does.
	/// </summary>
	void IARModule.LoadModule()
	{
		loadProgress = 0f;
		loadOpCompleted = false;
		loadOp = LoadOperation();
		if (loadOp == null) loadOp = EmptyOperation();
		PumpLoadOp();
	}// void IARModule.LoadModule()
	
	/// <summary>
	/// Same scheme as loading. A second call while unloading replaces the running operation.
	/// </summary>
	void IARModule.UnloadModule()
	{
		unloadProgress = 0f;
		unloadOpCompleted = false;
		unloadOp = UnloadOperation();
		if (unloadOp == null) unloadOp = EmptyOperation();
		PumpUnloadOp();
	}// void IARModule.UnloadModule()
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Overridable Properties:
	// - - - - - - - - - - - - - - - - - - - - - - -
	protected virtual bool ShouldActivateOnTrackingFound
	{ get { return true; } }
	
	protected virtual bool ShouldDeactivateOnTrackingLost
	{ get { return true; } }
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Overridable Methods:
	// - - - - - - - - - - - - - - - - - - - - - - -
	protected virtual void UpdateLogic() { }
	
	protected virtual bool CanHandleTrackable(IARTrackable trackable) { return false; }
	
	protected virtual bool CanBeReplacedByOtherModule { get { return true; } }
	
	protected virtual bool ShouldEnd { get { return false; } }
	
	protected virtual void StartModule() { }
	
	protected virtual void EndModule() { }
	
	protected virtual void TrackingFound(IARTrackable trackable) { }
	
	protected virtual void TrackingLost(IARTrackable trackable) { }
	
	/// <summary>
	/// Returning null means no work: an empty operation is used instead and completes on its first
	/// pump.
	/// </summary>
	protected virtual IEnumerator LoadOperation() { return null; }
	
	protected virtual IEnumerator UnloadOperation() { return null; }
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// IARModule Events:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public event ARModuleDelegate ModuleLoadedEvent;
	public event ARModuleDelegate ModuleStartedEvent;
	public event ARModuleDelegate ModuleEndedEvent;
	public event ARModuleDelegate ModuleUnloadedEvent;
	
	public event ARModuleTrackableDelegate TrackingFoundEvent;
	public event ARModuleTrackableDelegate TrackingLostEvent;
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Non-Interface Properties:
	// - - - - - - - - - - - - - - - - - - - - - - -
	public bool IsLoading  { get { return loadOp != null; } }
	/// <summary>
	/// IsLoading and IsUnloading are true only while an operation is pending. IsLoaded and
	/// IsUnloaded stay true after completion until the next LoadModule or UnloadModule.
	/// </summary>
	public bool IsUnloading  { get { return unloadOp != null; } }
	public bool IsLoaded  { get { return loadOpCompleted; } }
	public bool IsUnloaded  { get { return unloadOpCompleted; } }
	
	public float LoadProgress { get { return loadProgress; } }
	public float UnloadProgress { get { return unloadProgress; } }
	
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Private Methods:
	// - - - - - - - - - - - - - - - - - - - - - - -
	private void RaiseModuleLoadedEvent(IARModule module)
	{
		if (ModuleLoadedEvent != null) ModuleLoadedEvent(module);
	}
	
	private void RaiseModuleUnloadedEvent(IARModule module)
	{
		if (ModuleUnloadedEvent != null) ModuleUnloadedEvent(module);
	}
	
	private void RaiseModuleStartedEvent(IARModule module)
	{
		if (ModuleStartedEvent != null) ModuleStartedEvent(module);
	}
	
	private void RaiseModuleEndedEvent(IARModule module)
	{
		if (ModuleEndedEvent != null) ModuleEndedEvent(module);
	}
	
	private void RaiseTrackingFoundEvent(IARModule module, IARTrackable trackable)
	{
		if (TrackingFoundEvent != null) TrackingFoundEvent(module, trackable);
	}
	
	private void RaiseTrackingLostEvent(IARModule module, IARTrackable trackable)
	{
		if (TrackingLostEvent != null) TrackingLostEvent(module, trackable);
	}
	
	/// <summary>
	/// Unity calls Update only while this GameObject is active and the component is enabled. A
	/// module hidden by TrackingLost therefore does not advance its operations until it is shown
	/// again.
	/// </summary>
	protected void Update()
	{
		PumpLoadOp();
		PumpUnloadOp();
		UpdateLogic();
	}
	
	private void PumpLoadOp()
	{
		if (loadOp != null) {	
			// MoveNext returning false marks completion. The reference is cleared before the
			// event, so IsLoading reads false inside listeners, which may start the module.
			if (!loadOp.MoveNext()) {
				loadProgress = 1f;
				loadOpCompleted = true;
				loadOp = null;
				RaiseModuleLoadedEvent(this);
			}
		}
	}// private void PumpLoadOp()
	
	private void PumpUnloadOp()
	{
		if (unloadOp != null) {	
			if (!unloadOp.MoveNext()) {
				unloadProgress = 1f;
				unloadOpCompleted = true;
				unloadOp = null;
				RaiseModuleUnloadedEvent(this);
			}
		}
	}// private void PumpUnloadOp()
	
	private IEnumerator EmptyOperation() { yield break; }
	
	// - - - - - - - - - - - - - - - - - - - - - - -
	// Misc Data:
	// - - - - - - - - - - - - - - - - - - - - - - -
	protected float loadProgress;
	protected float unloadProgress;
	
	private IEnumerator loadOp;
	private IEnumerator unloadOp;
	
	private bool loadOpCompleted;
	private bool unloadOpCompleted;
}// public class MonoARModule

}// namespace DORTANEX.AR
