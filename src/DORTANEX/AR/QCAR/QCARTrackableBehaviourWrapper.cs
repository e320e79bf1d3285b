/*
 * Adapts a trackable behaviour to the IARTrackable interface and reads its game object, name and
 * ID through the wrapped reference. The reference can be replaced later with SetTrackable, and
 * each property returns null while the reference, or for name and ID its trackable, is missing.
 */
namespace DORTANEX.AR.QCAR
{
using UnityEngine;
	
	public class QCARTrackableBehaviourWrapper : IARTrackable
	{
		// PRIVATE MEMBERS //
		private TrackableBehaviour trackableBehaviour;
		
		
		// CONSTRUCTORS //
		public QCARTrackableBehaviourWrapper(TrackableBehaviour trackableBehaviour)
		{
			SetTrackable(trackableBehaviour);
		}
		
		
		// PUBLIC MEMBERS //
		public void SetTrackable(TrackableBehaviour trackableBehaviour)
		{
			this.trackableBehaviour = trackableBehaviour;
		}
		
		
		// PROPERTIES //
		public GameObject GameObject
		{
			get { 
				if(trackableBehaviour != null)
				{
					return trackableBehaviour.gameObject;
				}
				return null;
			}
		}
		
		public string Name
		{
			get { 
				if(trackableBehaviour != null &&
				   trackableBehaviour.Trackable != null)
				{
					return trackableBehaviour.Trackable.Name;
				}
				return null;
			}
		}
		
		public string ID
		{
			get { 
				if(trackableBehaviour != null &&
				   trackableBehaviour.Trackable != null)
				{
					// The numeric ID is turned into a string for the interface.
					return trackableBehaviour.Trackable.ID.ToString();
				}
				return null;
			}
		}
	}
}
