using UnityEngine;

namespace DORTANEX.AR.QCAR {
/// <summary>
/// This component acts as a translator to convert QCAR tracking events to AR Toolkit
/// tracking events.
/// </summary>
public class ARModuleTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public delegate void TrackingEvent( TrackableBehaviour trackable );

	public static event TrackingEvent Trackable_Found;
	public static event TrackingEvent Trackable_Lost;
	
	private TrackableBehaviour mTrackableBehaviour;
	
	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}// void Start()

	public void OnTrackableStateChanged(
                                TrackableBehaviour.Status previousStatus,
                                TrackableBehaviour.Status newStatus)
	{
		if ((newStatus == TrackableBehaviour.Status.DETECTED || 
				newStatus == TrackableBehaviour.Status.TRACKED) ) {
			if( Trackable_Found != null ) Trackable_Found( mTrackableBehaviour );
		}
		else {
			if( Trackable_Lost != null ) Trackable_Lost( mTrackableBehaviour );
		}
	}// public void OnTrackableStateChanged()
}

}// namespace DORTANEX.AR.QCAR
