/*
 * Relays a string to every subscriber of AnimationBroadcastEvent whenever
 * HandleAnimationBroadcastEvent is called on this component.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class AnimationEventBroadcaster  : MonoBehaviour 
	{
		#region Public Events
		public event AnimationBroadcast AnimationBroadcastEvent;
		#endregion
		
		#region MonoBehaviour Callbacks
		
		private void Update ()
		{
		}
		
		private void Start()
		{
			this.init();
		}
		
		private void OnEnable()
		{
			this.registerListeners();
		}
		
		private void OnDisable()
		{
			this.unregisterListeners();
		}
		#endregion
		
		#region Private Interface
		private void init()
		{
			
		}
		
		private void registerListeners()
		{
		
		}
		
		private void unregisterListeners()
		{
			
		}
		
		#endregion
		#region Broadcast Events
		public void HandleAnimationBroadcastEvent(string withVal)
		{
			// The null check skips the raise when nobody has subscribed, because invoking a null
			// delegate would throw.
			if( AnimationBroadcastEvent != null )
			{
				AnimationBroadcastEvent(withVal);
			}
		}
		#endregion
	}
}
