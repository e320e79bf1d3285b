using UnityEngine;
using System.Collections.Generic;

namespace DORTANEX.AR.QCAR {
/// <summary>
/// Bridge between QCAR and DORTANEX AR Modules
/// </summary>
public class QCARModuleManagerBridge : MonoBehaviour
{
	public MonoARModule[] InitialModules;
	
	/// <summary>
	/// This bridges(?) responds to events given by this object.
	/// </summary>
	public ARModuleManager ModuleManager = null;
	
	public bool MatchModuleManagerState = true;
	
	private Dictionary<TrackableBehaviour, QCARTrackableBehaviourWrapper> registeredTrackables
		= new Dictionary<TrackableBehaviour, QCARTrackableBehaviourWrapper>();
	
	/// <summary>
	/// Register the initial modules with the module manager.
	/// </summary>
	void Start()
	{
		if (ModuleManager != null) {
			foreach (MonoARModule module in InitialModules) {
				ModuleManager.AddModule(module);
			}
		}
	}// void Start()
	
	void OnEnable()
	{
		ARModuleTrackableEventHandler.Trackable_Found += OnTrackable_Found;
		ARModuleTrackableEventHandler.Trackable_Lost += OnTrackable_Lost;
		
		if (ModuleManager != null) {
			ModuleManager.ManagerActivatedEvent += OnARManagerActivatedEvent;
			ModuleManager.ManagerDeactivatedEvent += OnARManagerDeactivatedEvent;

			if (ModuleManager.IsActive) {
				OnARManagerActivatedEvent(ModuleManager);
			} else {
				OnARManagerDeactivatedEvent(ModuleManager);
			}
		}
	}// void OnEnable()

	void OnDisable()
	{
		ARModuleTrackableEventHandler.Trackable_Found -= OnTrackable_Found;
		ARModuleTrackableEventHandler.Trackable_Lost -= OnTrackable_Lost;
		
		if (ModuleManager != null)
		{
			ModuleManager.ManagerActivatedEvent -= OnARManagerActivatedEvent;
			ModuleManager.ManagerDeactivatedEvent -= OnARManagerDeactivatedEvent;
		}
	}// void OnDisable()
	
	private void OnTrackable_Lost( TrackableBehaviour trackable )
	{
		Debug.Log("OnTrackable_Lost: " + trackable);
		
		if( ModuleManager != null && registeredTrackables.ContainsKey( trackable ))
		{ ModuleManager.TrackableLost( registeredTrackables[trackable] ); }
	}// private void OnTrackable_Lost( TrackableBehaviour trackable )

	private void OnTrackable_Found( TrackableBehaviour trackable )
	{
		Debug.Log("OnTrackable_Found: " + trackable);
		
		if( ModuleManager != null )
		{
			if (!registeredTrackables.ContainsKey( trackable )) {
				registeredTrackables.Add( trackable, new QCARTrackableBehaviourWrapper( trackable ));
			}
			ModuleManager.TrackableFound( registeredTrackables[trackable] );
		}
	}// private void OnTrackable_Found( TrackableBehaviour trackable )
	
	// NOTE: Deactivation and Activation logic is here.
	private void OnARManagerActivatedEvent ( IARModuleManager manager)
	{
		if ( MatchModuleManagerState ) QCARHelper.SetState( true );
	}
	
	private void OnARManagerDeactivatedEvent ( IARModuleManager manager)
	{ if ( MatchModuleManagerState ) QCARHelper.SetState( false ); }
}

}// namespace DORTANEX.AR.QCAR
