/*
 * Forwards the camera's per-render callbacks to C# events, so other objects can run code before
 * culling, before rendering and after rendering without being attached to the camera themselves.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class CameraEventBroadcaster : MonoBehaviour 
	{
		#region Public Events
		public event CameraBroadcast PreCullBroadcastEvent;
		public event CameraBroadcast PreRenderBroadcastEvent;
		public event CameraBroadcast PostRenderBroadcastEvent;
		#endregion
		
		#region MonoBehaviour Callbacks
		
		private void Update ()
		{
		}
		
		/// <summary>
		/// Unity calls OnPreCull, OnPreRender and OnPostRender only when this component sits on a
		/// GameObject with a Camera, once per render of that camera, in that order.
		/// </summary>
		private void OnPreCull()
		{
			RaisePreCullBroadcastEvent();
		}
		
		private void OnPreRender()
		{
			RaisePreRenderBroadcastEvent();
		}
		
		private void OnPostRender()
		{
			RaisePostRenderBroadcastEvent();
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
		
		private void RaisePreCullBroadcastEvent()
		{
			// Each raise checks for null, so a render with no subscribers does nothing instead of
			// throwing.
			if( PreCullBroadcastEvent != null )
			{
				PreCullBroadcastEvent();
			}
		}
		
		private void RaisePreRenderBroadcastEvent()
		{
			if( PreRenderBroadcastEvent != null )
			{
				PreRenderBroadcastEvent();
			}
		}
		
		private void RaisePostRenderBroadcastEvent()
		{
			if( PostRenderBroadcastEvent != null )
			{
				PostRenderBroadcastEvent();
			}
		}
		#endregion
	}
}
