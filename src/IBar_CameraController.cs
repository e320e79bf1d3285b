/*
 * Orbits a camera around CenterTransform on a sphere addressed by a lat/long pair (x is latitude
 * and is clamped to MaxLatitude, y is longitude) and a zoom distance. Public calls only set
 * desired values or a velocity, and switch to the Moving state. Each frame in that state, Update
 * eases the current distance and position toward the desired ones and places the camera from them.
 * currentVelocity and movingToDestination choose between gliding to a fixed target and drifting
 * the target itself.
 */
using UnityEngine;


using DORTANEX.Helper;
using EE.Input;

public class IBar_CameraController : MonoBehaviour {
	//Nested
	public enum IBar_CameraBehaviourType {
		None,
		Moving,
	}
	//////////
	//Serialisable.
	public Camera CameraToAffect;
	public Transform CenterTransform;

	public float MovementRate;
	public Vector2 VelocityDecayRate = new Vector2(1, 1);
	public Vector2 VelocityCap = new Vector2(1, 1);

	public float MinDistanceFromWorld = 3f;
	public float MaxDistanceFromWorld = 10f;
	public float ZoomRate;
	public float MaxLatitude;

	public Vector2 InitialLatLong;
	public float InitialZoomPercentage;
	//////////

	//Local.
	private IBar_CameraBehaviourType currentState = IBar_CameraBehaviourType.None;

	/// <summary>
	/// Distances are in world radii, because MoveCamera multiplies them by GetWorldRadius.
	/// </summary>
	private float currentCameraDistance;
	private float desiredCameraDistance;

	private Vector2 currentLatLong;
	private Vector2 desiredLatLong;
	private Quaternion desiredRotation;

	private Vector2 currentVelocity;

	private bool movingToDestination;
	//////////

	void Update() {
		switch (currentState) {
			case IBar_CameraBehaviourType.None:
				StateLogic_None();
				break;
			case IBar_CameraBehaviourType.Moving:
				StateLogic_Moving();
				break;
			default:
				break;
		}
	}

	#region Unity Functions
	void Start() {
		init();
	}
	void OnEnable() {
		registerListeners();
	}
	void OnDisable() {
		unregisterListeners();
	}
	#endregion

	private void init() {
		ResetCamera(true);
	}
	private void registerListeners() {
	}
	private void unregisterListeners() {
	}

	/// <summary>
	/// CameraToAffect and CenterTransform must be assigned, since MoveTo reads their positions.
	/// With instantly, current values are overwritten after the targets are set, so the next frame
	/// snaps instead of animating.
	/// </summary>
	public void ResetCamera(bool instantly = false) {
		Debug.Log("ResetCamera");

		ZoomTo(InitialZoomPercentage);
		MoveTo(InitialLatLong);

		if (instantly) {
			//Instant.
			currentCameraDistance = desiredCameraDistance;
			currentLatLong = desiredLatLong;
		}
	}

	public Vector2 GetCurrentLatLong() {
		return currentLatLong;
	}

	public Vector2 GetDestinationLatLong() {
		return desiredLatLong;
	}

	/// <summary>
	/// This inverts the lerp in ZoomTo using the current distance: with Min 3 and Max 10, a
	/// distance of 6.5 gives 0.5.
	/// </summary>
	public float GetCurrentZoom() {
		return (currentCameraDistance - MinDistanceFromWorld) / (MaxDistanceFromWorld - MinDistanceFromWorld);
	}

	public void ZoomTo(float toPercentage) {
		toPercentage = Mathf.Clamp01(toPercentage);
		
		//0 = 3d, 1 = 10d.
		desiredCameraDistance = Mathf.Lerp(MinDistanceFromWorld, MaxDistanceFromWorld, toPercentage);
	}

	/// <summary>
	/// Adds to the current zoom, so an increment during an unfinished zoom starts from where the
	/// camera is now.
	/// </summary>
	public void IncrementZoom(float byPercentage) {
		ZoomTo(byPercentage + GetCurrentZoom());
	}

	/// <summary>
	/// Adds to the desired position, so repeated calls add up before the camera arrives.
	/// </summary>
	public void IncrementMovement(Vector2 byLatLong) {
		MoveTo(desiredLatLong + byLatLong);
	}

	public void MoveTo(Vector2 latLong) {
		SetDesiredLatLong(latLong);

		SetState(IBar_CameraBehaviourType.Moving);
	}

	/// <summary>
	/// The state is not changed, so the velocity only acts while Moving. Each axis is clamped
	/// separately: with a cap of (1,1), (3,-0.5) becomes (1,-0.5).
	/// </summary>
	public void SetVelocity(Vector2 toLatLong) {
		movingToDestination = false;

		currentVelocity = toLatLong;
		currentVelocity.x = Mathf.Clamp(currentVelocity.x, -VelocityCap.x, VelocityCap.x);
		currentVelocity.y = Mathf.Clamp(currentVelocity.y, -VelocityCap.y, VelocityCap.y);
	}

	#region Private Funcs
	private void SetState(IBar_CameraBehaviourType toState) {
		if (toState != currentState) {
			ExitState(currentState);

			currentState = toState;

			EnterState(currentState);
		}
	}

	private void ExitState(IBar_CameraBehaviourType relevantState) {
		switch (relevantState) {
			case IBar_CameraBehaviourType.None:
				break;
			case IBar_CameraBehaviourType.Moving:
				break;
			default:
				break;
		}
	}

	private void EnterState(IBar_CameraBehaviourType relevantState) {
		switch (relevantState) {
			case IBar_CameraBehaviourType.None:
				break;
			case IBar_CameraBehaviourType.Moving:
				break;
			default:
				break;
		}
	}

	private void StateLogic_None() {
	}

	private void StateLogic_Moving() {
		if (CameraToAffect == null) {
			return;
		}

		if (CenterTransform == null) {
			return;
		}

		// Velocity decays linearly toward zero at VelocityDecayRate per second on each axis before
		// it is applied.
		ZoomCamera(Time.deltaTime * ZoomRate);

		currentVelocity.x = Mathf.MoveTowards(currentVelocity.x, 0, Time.deltaTime * VelocityDecayRate.x);
		currentVelocity.y = Mathf.MoveTowards(currentVelocity.y, 0, Time.deltaTime * VelocityDecayRate.y);
		MoveCamera(Time.deltaTime * MovementRate);
	}

	private void MoveCamera(float byStep) {
		// In destination mode the camera steps toward the target by at most MovementRate per
		// second. In drift mode the velocity is added once per frame, not scaled by
		// Time.deltaTime, and the camera jumps to the result.
		if (movingToDestination) {
			currentLatLong = Vector2.MoveTowards(currentLatLong, desiredLatLong, byStep);
		} else {
			desiredLatLong += currentVelocity;
			desiredLatLong.x = Mathf.Clamp(desiredLatLong.x, -MaxLatitude, MaxLatitude);

			currentLatLong = desiredLatLong;
		}

		desiredRotation = LatLongHelper.ConvertLatLong(currentLatLong, IBar_WorldInformation.GetLatLongOffset());

		//Use the currentLatLong and currentCameraDistance to arrive at a desiredPosition of the camera.
		Vector3 forward = desiredRotation * new Vector3(0, 0, 1);

		//A point from the center in the direction of the lat/long.
		Vector3 desiredPosition = CenterTransform.position + forward;

		//Position at the distance.
		Transform toMove = CameraToAffect.transform;
		// Normalizing puts the camera exactly radius × distance from the centre; radius 5 at
		// distance 3 gives 15 units.
		Vector3 positionToUse = (desiredPosition - CenterTransform.position).normalized * (IBar_WorldInformation.GetWorldRadius() * currentCameraDistance);

		toMove.position = CenterTransform.position + positionToUse;

		//Look at center.
		toMove.LookAt(CenterTransform.position);
	}

	private void ZoomCamera(float byStep) {
		currentCameraDistance = Mathf.MoveTowards(currentCameraDistance, desiredCameraDistance, byStep);
	}

	private void SetDesiredLatLong(Vector2 toLatLong) {
		currentVelocity = Vector2.zero;
		movingToDestination = true;

		// Clearing the velocity stops an earlier drift from carrying into the glide.
		toLatLong = LatLongHelper.CalculateLatLongFromAngles(toLatLong);
		toLatLong.x = Mathf.Clamp(toLatLong.x, -MaxLatitude, MaxLatitude);
		desiredLatLong = toLatLong;

		//Set currentLatLong.
		currentLatLong = LatLongHelper.CalculateLatLong(CameraToAffect.transform.position - CenterTransform.position, IBar_WorldInformation.GetLatLongOffset());

		//Account for when we're moving from 179-181, or 181-179, there'll be a difference of 360 between the two.
		if (Mathf.Abs(desiredLatLong.y - currentLatLong.y) > 180) {
			// Current is read back from the camera's real position so that the glide starts there.
			// Example: current 179 and desired -179 differ by 358, so current becomes -181 and the
			// camera travels 2 degrees.
			currentLatLong.y += desiredLatLong.y > currentLatLong.y ? 360 : -360;
		}
	}
	#endregion
}
