/*
 * Moves an object back and forth along one direction with random pauses, as a state machine on its
 * StateBehaviour base. The object idles, moves forward MaxMovement from OriginalPosition, idles,
 * then moves back, and repeats until Stop or Reset is called. Each state reads its settings from
 * the parent and moves to the next state by assigning a new state to parent.state.
 */
using UnityEngine;
namespace Interface{
public class PausedLinearMovementAnimtionBehaviour : Interface.Core.StateBehaviour {
	
	public Vector3 OriginalPosition;
	public float MinIdleWaitTime = 0.1f;
	public float MaxIdleWaitTime = 3;
	public float MaxMovement = 1;
	public float MoveSpeed = 3;
	public Vector3 MovementDirection = Vector3.back;
	
	void Awake(){
		Stop();
	}
	
	void Start(){
		if(state == null){
			Stop();
		}
	}
	
	public bool IsCurrentlyActive { get {
		return (state != null && state.GetType() != typeof(NothingPausedLinearMovementAnimtionState));
	} }
	
	/// <summary>
	/// Captures the current local position as the home point, so call it while the object rests
	/// where it should return.
	/// </summary>
	public void StartIdle(){
		OriginalPosition = transform.localPosition;
		state = new IdleState(this);
	}
	
	public void Stop(){
		state = new NothingPausedLinearMovementAnimtionState(this);
	}
	
	public void Reset(){
		transform.localPosition = OriginalPosition;
		Stop();
	}
	
	public class IdleState : Interface.Core.State {
		
		private PausedLinearMovementAnimtionBehaviour m_parent;
		private float m_time;
		
		public IdleState(PausedLinearMovementAnimtionBehaviour parent){ m_parent = parent; }
		
		internal override void Start(){
			// The wait is drawn once per idle state, for example between 0.1 and 3 seconds with
			// the defaults.
			m_time = Time.time + Random.Range(m_parent.MinIdleWaitTime, m_parent.MaxIdleWaitTime);
		}
		
		internal override void Update ()
		{
			if(Time.time > m_time){
				// Exact equality works because MoveBackState snaps to OriginalPosition.
				// MoveFowardState stops slightly past its target without snapping, so idles
				// alternate between forward and back.
				if(m_parent.transform.localPosition == m_parent.OriginalPosition){
					m_parent.state = new MoveFowardState(m_parent);
				} else {
					m_parent.state = new MoveBackState(m_parent);
				}
			}
		}
	}
	
	public class NothingPausedLinearMovementAnimtionState : Interface.Core.State {
		
		private PausedLinearMovementAnimtionBehaviour m_parent;
		public NothingPausedLinearMovementAnimtionState(PausedLinearMovementAnimtionBehaviour parent){ m_parent = parent; }
		
		internal override void Start(){
		}
	}
	
	public class MoveFowardState : Interface.Core.State {
		
		private PausedLinearMovementAnimtionBehaviour m_parent;
		private Vector3 m_maxPosition;
		
		public MoveFowardState(PausedLinearMovementAnimtionBehaviour parent){m_parent = parent;}
		
		internal override void Start ()
		{
			// The target uses the normalized direction, but Update moves by the raw direction, so
			// a non-unit MovementDirection changes the speed, not the distance.
			m_maxPosition = m_parent.OriginalPosition + m_parent.MovementDirection.normalized * m_parent.MaxMovement;
		}
		
		internal override void Update ()
		{
			m_parent.transform.localPosition += m_parent.MovementDirection * m_parent.MoveSpeed * Time.deltaTime;
			// The dot product turns negative once the object passes the target. For example, with
			// direction (0,0,-1), origin 0 and MaxMovement 1, movement ends when z drops below -1.
			if(Vector3.Dot(m_parent.MovementDirection, m_maxPosition - m_parent.transform.localPosition) < 0){
				m_parent.state = new IdleState(m_parent);
			}
		}
	}
	
	public class MoveBackState : Interface.Core.State {
		
		private PausedLinearMovementAnimtionBehaviour m_parent;
		private float m_moveHeight;
		
		public MoveBackState(PausedLinearMovementAnimtionBehaviour parent){ m_parent = parent;}
		
		internal override void Update ()
		{
			m_parent.transform.localPosition += -m_parent.MovementDirection * m_parent.MoveSpeed * Time.deltaTime;
			if(Vector3.Dot(-m_parent.MovementDirection, m_parent.OriginalPosition - m_parent.transform.localPosition) < 0){
				m_parent.transform.localPosition = m_parent.OriginalPosition;
				m_parent.state = new IdleState(m_parent);
			}
		}
	}
}
}
