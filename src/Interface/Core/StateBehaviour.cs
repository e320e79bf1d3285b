/*
 * StateBehaviour, a MonoBehaviour, holds one State and forwards Unity's Update and OnGUI to it,
 * along with the navigation menu's home and back actions. Assigning a new state ends the old one
 * before starting the new one. Exceptions from a state's start, update and GUI are logged and go
 * no further. GetTouches reads only the first TUIO touch and turns it into start, move, end, tap
 * or no-touch callbacks, ignoring touches that began inside the navigation menu.
 */
using UnityEngine;
using System;

namespace Interface.Core
{
	public class State
	{
		private const float TAP_DURATION = 0.2f;
		private const float TAP_DISTANCE = 0.2f; // as a percentage of screen width;

		private Vector3 m_initialMousePosition;
		private Vector3	m_previousMousePosition;
		private float m_touchTime;
		private bool  m_trackingTouch;

		internal virtual void Start()  {}
		internal virtual void Update() {}
		internal virtual void End()    {}

		internal virtual void OnGUI () {}

		protected virtual void TouchStart( Vector3 touchPosition ) 			 {}
		protected virtual void TouchMove( Vector3 touchPosition, Vector3 touchDelta ) {}
		protected virtual void TouchEnd( Vector3 touchPosition, Vector3 touchDelta ) {}
		protected virtual void NoTouch( Vector3 touchPosition ) {}
		protected virtual void TouchTap( Vector3 touchPosition, GameObject tappedGameObject ){}

		public virtual void GoToHome(){}
		public virtual void GoBack(int tabNumber){}

		protected GameObject GameObjectForMousePosition( Vector3 forMousePos )
		{
			var ray = Camera.main.ScreenPointToRay( forMousePos );
			RaycastHit hit;
			return Physics.Raycast( ray, out hit ) ? hit.collider.gameObject : null;
		}

		protected void GetTouches()
		{
			var touches = TUIO_InputParser.AllTouches;
			
			if( touches.Count == 0 )
				return;
			
			var t = touches[0];
						
			var mPos = 			new Vector3( t.CurrentPosRaw.x, 	t.CurrentPosRaw.y, 	0 );
			var iPos = 			new Vector3( t.InitialPosRaw.x, 	t.InitialPosRaw.y, 	0 );
			
			
			if( !NavigationMenuBehaviour.TouchIsInMenu(iPos) )
			{
				if( t.IsActive )
				{
					if( t.CurrentState == CachedTouch.TouchState.Down )
					{
						Debug.Log("Down.a: ");
						TouchStart( mPos );
					}
					else
					{
						// The delta runs from the new position back to the previous one, so a move
						// to the right gives a negative x.
						TouchMove( mPos, m_previousMousePosition - mPos );
					}
				}
				else if( t.CurrentState == CachedTouch.TouchState.Up )
				{
					Debug.Log("UP.a: " + t.TapDuration);
					
					TouchEnd( mPos, m_previousMousePosition - mPos );
					
					// On a 1000 px wide screen, a release after 0.15 s and 100 px from the start
					// is a tap, because 100 is under 1000 × 0.2 = 200.
					bool tapCheck = (( t.TapDuration <= TAP_DURATION ) &&
						( Vector3.Distance(mPos, iPos) < ( Screen.width * TAP_DISTANCE )));
					
					Debug.Log("UP.b: " + tapCheck + " | " + ( t.TapDuration <= TAP_DURATION ) + " | " + ( Vector3.Distance(mPos, iPos) < ( Screen.width * TAP_DISTANCE )));
					
					if( tapCheck )
					{
						TouchTap( mPos , GameObjectForMousePosition( mPos ) );
					}
				}
				else
				{
					NoTouch( mPos );
				}
				
				// The position is stored only for touches outside the menu, so the next delta is
				// measured from the last position outside it.
				m_previousMousePosition = mPos;
			}
			else
			{
				NoTouch( mPos );
			}
			
			// Whenever at least one touch exists, the F key fires a tap at its position without
			// the tap check.
			if( Input.GetKeyUp( KeyCode.F ))
			{
				TouchTap( mPos, GameObjectForMousePosition( mPos ) );
			}
		}
	}

	public class StateBehaviour : MonoBehaviour, IMenuActionReceiver
	{
		private State m_state = new State();

		public delegate void StateBehaviourDelegate( StateBehaviour stateBehaviour );
		public event StateBehaviourDelegate StateBehaviour_Completed;

		public State state
		{
			get{ return m_state; }
			set 
			{
				if( m_state != value )
				{
					// End is outside the try, so an exception there leaves the old state in place.
					if( m_state != null )
						m_state.End();
		        
					m_state = value;
	
					try { m_state.Start(); }catch(Exception e){ e.PrintLog(); }
				}
			}
		}
		
		public void Update () 
		{
			try { m_state.Update(); }catch(Exception e){ e.PrintLog(); }
		}

		public void OnGUI()
		{
			try { m_state.OnGUI(); }catch(Exception e){ e.PrintLog(); }
		}

		public void MenuGoToHome()
		{
			m_state.GoToHome();
		}

		public void MenuGoBack(int tabNumber)
		{
			m_state.GoBack(tabNumber);
		}

		public virtual void SetStateBehaviourCompleted()
		{
			if( StateBehaviour_Completed != null )
			{
					StateBehaviour_Completed( this );
			}
			// Only this component is destroyed, after the listeners have run; the GameObject
			// stays.
			Destroy(this);
		}
	}
}
