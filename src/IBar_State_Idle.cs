/*
 * Drives the camera and web view from input each frame. Arrow keys and debug keys move or zoom the
 * camera and show or hide the web view. When the GUI is not in focus, TUIO touches are read next:
 * a gesture whose first touch began over NodeTouchMask geometry pinch-zooms with two fingers or
 * drags with one. With no such touch, an idle countdown starts, and after ResetDuration seconds
 * the camera drifts back toward latitude 0 at half zoom. Finished taps go first to GUIController,
 * then to a raycast that opens the web view at the tapped latitude/longitude.
 */
using System.Collections.Generic;

using UnityEngine;

public class IBar_State_Idle : MonoBehaviour {

	public IBar_CameraController CameraController;
	public IBar_GUIController GUIController;
	public LayerMask NodeTouchMask;
	public bool AllowedToIgnoreEmptyWorld;

	public float ResetDuration = 10f;

	public float ZoomInputMod = 1f;

	public Vector2 MovementInputMod = new Vector2(1, 1);
	public float LatitudeMovementRate = 1f;
	public float LongitudeMovementRate = -1f;

	bool isZooming;
	float initialZoomPercentage;
	float idleTimer;
	Vector2 currentLatLongOffset;

	void Update() {
		//keyboard input
		if (Input.GetKey(KeyCode.LeftArrow)) {
			CameraController.IncrementMovement(new Vector2(0, -1));
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			CameraController.IncrementMovement(new Vector2(0, +1));
		}
		if (Input.GetKey(KeyCode.UpArrow)) {
			CameraController.IncrementMovement(new Vector2(+1, 0));
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			CameraController.IncrementMovement(new Vector2(-1, 0));
		}


		//debug camera stuff
		//increment by 10%
		if (Input.GetKeyDown(KeyCode.Q)) {
			CameraController.IncrementZoom(0.1f);
		}
		if (Input.GetKeyDown(KeyCode.W)) {
			CameraController.IncrementZoom(-0.1f);
		}
		//set zoom to 0%
		if (Input.GetKeyDown(KeyCode.A)) {
			CameraController.ZoomTo(0);
		}
		//set zoom to 100%
		if (Input.GetKeyDown(KeyCode.S)) {
			CameraController.ZoomTo(1f);
		}
		if (Input.GetKeyDown(KeyCode.E)) {
			CameraController.IncrementMovement(new Vector2(0, -1));
		}
		if (Input.GetKeyDown(KeyCode.R)) {
			CameraController.IncrementMovement(new Vector2(0, +1));
		}
		if (Input.GetKeyDown(KeyCode.D)) {
			CameraController.IncrementMovement(new Vector2(0, -10));
		}
		if (Input.GetKeyDown(KeyCode.F)) {
			CameraController.IncrementMovement(new Vector2(0, 10));
		}
		//show the webview
		if (Input.GetKeyDown(KeyCode.T)) {
			GUIController.DisplayWebView();
		}
		//hide the webview
		if (Input.GetKeyDown(KeyCode.Y)) {
			GUIController.HideWebView(false);
		}
		if (Input.GetKeyDown(KeyCode.U)) {
			GUIController.HideWebView(true);
		}

		// Keyboard input above still acts while the GUI has focus; only touch handling is skipped.
		if (GUIController != null && GUIController.IsInFocus) {
			return;
		}

		List<CachedTouch> touches = TUIO_InputParser.AllTouches;
		// Only the raw start position of the first touch decides whether the gesture belongs to
		// the world; a touch that began over nothing in NodeTouchMask counts as idle time.
		if (touches.Count > 0 && TouchIsInWorld(touches[0].InitialPosRaw)) {
			idleTimer = 0;

			if (touches.Count > 1) {
				//zoom
				if (CameraController != null) {
					// The starting zoom is captured once per pinch and kept until a single-touch
					// or idle frame clears isZooming, so each frame's zoom is measured against the
					// pinch's start rather than accumulating.
					if (!isZooming) {
						isZooming = true;
						initialZoomPercentage = CameraController.GetCurrentZoom();
					}

					Vector2 initialTouch1 = touches[0].InitialPos;
					Vector2 initialTouch2 = touches[1].InitialPos;

					Vector2 currentTouch1 = touches[0].CurrentPos;
					Vector2 currentTouch2 = touches[1].CurrentPos;

					float initialDistance = Vector2.Distance(initialTouch1, initialTouch2);
					float currentDistance = Vector2.Distance(currentTouch1, currentTouch2);
					if (initialDistance == 0) {
						//avoid dividing by zero
						initialDistance = 0.001f;
					}
					// Example with ZoomInputMod 1: fingers start 100 apart and are now 200 apart,
					// giving a ratio of 2 and zoom = start - 1. Pinching them to 50 apart gives a
					// ratio of 0.5 and zoom = start + 0.5, so spreading lowers the zoom value.
					float distanceChangePercentage = ZoomInputMod * currentDistance / initialDistance;


					float newZoomPercent = initialZoomPercentage + (1 - distanceChangePercentage);
					CameraController.ZoomTo(newZoomPercent);
				}
			} else if (touches.Count == 1) {
				//drag
				isZooming = false;
				CachedTouch currentTouch = touches[0];
				Vector2 cameraScrollPos = currentTouch.CurrentDelta;
				cameraScrollPos.x = (MovementInputMod.x * cameraScrollPos.x) / Screen.width;
				cameraScrollPos.y = (MovementInputMod.y * cameraScrollPos.y) / Screen.height;
				// After the delta is normalised by screen size, the axes are swapped: vertical
				// finger motion becomes latitude (x) and horizontal motion becomes longitude (y).
				currentLatLongOffset = new Vector2(cameraScrollPos.y, cameraScrollPos.x);
				if (CameraController != null) {
					// The camera is retargeted to its present position, then given the drag offset
					// as a velocity, each frame the single finger stays down.
					CameraController.MoveTo(CameraController.GetCurrentLatLong());
					CameraController.SetVelocity(currentLatLongOffset);
				}
			}
		} else {
			idleTimer += Time.deltaTime;
			// Past the threshold this branch runs every frame. Latitude steps toward 0 by
			// |deltaTime × LatitudeMovementRate| regardless of the rate's sign. Longitude advances
			// from the current position, for example by about -0.0167 per frame at 60 fps with the
			// default rate of -1.
			if (idleTimer > ResetDuration) {
				Vector2 destinationLatLong = CameraController.GetDestinationLatLong();
				Vector2 currentLatLong = CameraController.GetCurrentLatLong();

				if (destinationLatLong.x != 0) {
					destinationLatLong.x = Mathf.MoveTowards(destinationLatLong.x, 0, Mathf.Abs(Time.deltaTime * LatitudeMovementRate));
				}
				destinationLatLong.y = (currentLatLong.y + (Time.deltaTime * LongitudeMovementRate));
				SetCameraLatLong(destinationLatLong);
				SetCameraZoom(0.5f);

				// SetCameraLatLong zeroes idleTimer, so it is pinned back to ResetDuration here to
				// keep the drift running on the next frame.
				idleTimer = ResetDuration;
			}
			isZooming = false;
		}
	}

	void Start() {
		init();
	}

	void OnEnable() {
		registerListeners();
	}

	void OnDisable() {
		unregisterListeners();
	}

	void init() {
		UnityEngine.Screen.showCursor = false;
	}

	/// <summary>
	/// Added in OnEnable and removed in OnDisable, so a disabled component receives no touch
	/// events.
	/// </summary>
	void registerListeners() {
		TUIO_InputParser.TapFinishedEvent += OnTapFinished;
		TUIO_InputParser.TouchStartedEvent += OnTouchStarted;
		TUIO_InputParser.TouchFinishedEvent += OnTouchFinished;
	}

	void unregisterListeners() {
		TUIO_InputParser.TapFinishedEvent -= OnTapFinished;
		TUIO_InputParser.TouchStartedEvent -= OnTouchStarted;
		TUIO_InputParser.TouchFinishedEvent -= OnTouchFinished;
	}

	void OnTapFinished(CachedTouch relevantTouch) {
		// Taps are ignored unless both controllers are assigned and the GUI does not have focus.
		if (CameraController != null && GUIController != null && !GUIController.IsInFocus) {
			//check to see if there is a collider under the nodeTouchMask, if so, open the webview

			//first send to the controller to see if it wants it
			if (GUIController.AttemptToUseTouch(relevantTouch)) {
				return;
			}

			//else, do my normal checks
			Ray ray = CameraController.CameraToAffect.ScreenPointToRay(relevantTouch.CurrentPosRaw);
			RaycastHit hit;

			// A hit is counted only on layers in NodeTouchMask and within 99999 units.
			if (Physics.Raycast(ray, out hit, 99999, NodeTouchMask)) {
				GameObject hitObj = hit.collider.gameObject;
				if (hitObj != null) {
					// Hits on objects tagged "Ignore" open the web view only when
					// AllowedToIgnoreEmptyWorld is set.
					if (AllowedToIgnoreEmptyWorld || hitObj.tag != "Ignore") {
						//do some webview opening gubbins
						GUIController.DisplayWebView();
						Vector3 touchPoint = hit.point;
						Vector3 worldCentre = IBar_WorldInformation.GetWorldCentre();
						// The hit point is made relative to the world centre before conversion,
						// using the world's latitude/longitude offset.
						Vector2 latLong = LatLongHelper.CalculateLatLong(touchPoint - worldCentre, IBar_WorldInformation.GetLatLongOffset());

						GUIController.SetWebViewLatLong(latLong);
					}
				}
			}
		}
	}

	void OnTouchStarted(CachedTouch relevantTouch) {
		
	}

	void OnTouchFinished(CachedTouch relevantTouch) {
		
	}

	/// <summary>
	/// Zeroing idleTimer restarts the countdown before the automatic drift resumes.
	/// </summary>
	public void ResetCamera() {
		idleTimer = 0;
		if (CameraController != null) {
			CameraController.ResetCamera(false);
		}
	}
	public void SetCameraLatLong(Vector2 toLatLong) {
		idleTimer = 0;
		if (CameraController != null) {
			CameraController.MoveTo(toLatLong);
		}
	}
	public void SetCameraZoom(float toZoom) {
		if (CameraController != null) {
			CameraController.ZoomTo(toZoom);
		}
	}
	public void IncrementCameraZoom(float byZoom) {
		if (CameraController != null) {
			CameraController.IncrementZoom(byZoom);
		}
	}

	/// <summary>
	/// Casts from the camera through the given screen point against NodeTouchMask; any hit counts
	/// as inside the world.
	/// </summary>
	bool TouchIsInWorld(Vector3 toCheck) {
		//do a simple raycast, very inefficient, but done once, so worth it for easy interface
		GameObject hititem = DORTANEX.Helper.RaycastHelper.Raycast(CameraController.CameraToAffect, toCheck, NodeTouchMask);

		if (hititem != null) {
			return true;
		}
		return false;
	}

}
