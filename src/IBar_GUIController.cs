/*
 * Sends touches through a raycast from the GUI camera to IBar_UIButton components. It also
 * forwards show, hide and lat/long requests to the web view controller, but only when that
 * controller is assigned; showing and positioning also require it to be ready.
 */
using UnityEngine;


using EE.Input;
using DORTANEX.Helper;

using EE.Display;
using EE.Networking;

public class IBar_GUIController : MonoBehaviour {
	//Serialisable.
	public IBar_WebViewController WebViewController;
	public Camera GUICam;
	public IBar_ContentCreator ContentCreator;

	//Local.

	public bool IsInFocus {
		get {
			return WebViewController.WebViewIsDisplaying;
		}
	}

	void OnGUI() {
		if (WebViewController.WebViewIsDisplaying) {
		}
	}

	void Update() {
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
	}
	private void registerListeners() {
	}
	private void unregisterListeners() {
	}

	/// <summary>
	/// Returns true whenever the ray hits any object on GUICam's culling mask, even one without a
	/// button, so such touches count as used. Returns false when nothing is hit or GUICam is unset.
	/// </summary>
	public bool AttemptToUseTouch(CachedTouch touchToUse) {
		if (GUICam != null) {
			GameObject raycastedObject = RaycastHelper.Raycast(GUICam, touchToUse.CurrentPosRaw, GUICam.cullingMask);
			if (raycastedObject != null) {
				IBar_UIButton button = raycastedObject.GetComponent<IBar_UIButton>();
				if (button != null) {
					//We performed a raycast.
					button.PressButton();
				}

				return true;
			}
		}

		return false;
	}

	public void DisplayWebView() {
		if (WebViewController != null && WebViewController.WebViewIsReady) {
			WebViewController.FadeWebView(true, false, 0);
		}
	}

	public void HideWebView(bool instantly = false) {
		if (WebViewController != null) {
			// The third argument is 1 only for an instant hide.
			WebViewController.FadeWebView(false, instantly, instantly ? 1 : 0);
		}
	}

	public void SetWebViewLatLong(Vector2 toLatLong) {
		if (WebViewController != null && WebViewController.WebViewIsReady) {
			WebViewController.SetLatLongRequest(toLatLong);
		}
	}
}
