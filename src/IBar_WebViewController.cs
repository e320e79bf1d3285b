/*
 * Hosts a UWKView web page as an overlay. ResetWebView creates the view, at start and again every
 * ResetWebViewDuration seconds. Each frame, Update turns fadeTimer and fadingIn into a
 * transparency that toggles the view's Active flag once loading has finished. OnGUI draws the page
 * and a pulsing spliced frame at that transparency. On every platform except iPhone, up to two
 * TUIO touches are forwarded as mouse buttons relative to webRect, and two-finger pinches become
 * single zoom steps. Static events announce open, close, reset and latitude/longitude requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class IBar_WebViewController : MonoBehaviour {
	private const string DefaultURL = "http://maps.example/cam/complete.htm";

	public static System.Action WebViewOpenedEvent;
	public static System.Action WebViewClosedEvent;
	public static System.Action WebViewResetEvent;
	public static System.Action<Vector2> WebViewLatLongRequestedEvent;

	public string WebURL;
	public int WebViewWidth = 512;
	public int WebViewHeight = 512;
	public DI_GUI.Alignment WebViewAlignment;
	public DI_GUI.Alignment WebViewFrameAlignment;
	public Texture2D WebViewFrameTex;
	public RectOffset WebViewFrameSlices;
	public float ResetWebViewDuration = 1800;

	public float fadeDuration = 5f;
	public float FrameAlphaChangeRate;
	public Color FrameColorMin;
	public Color FrameColorMax;
	public float ZoomInputMod = 1f;
	public bool ZoomShouldUseScroll = false;
	public int InitialZoom = 5;

	private UWKView mapWebView;
	private Rect webRect;

	/// <summary>
	/// Derived from fadeTimer each frame and not clamped, so it can run past 1 or below 0; readers
	/// clamp it where it matters.
	/// </summary>
	private float transparency = 0;
	private bool fadingIn = false;
	private float fadeTimer;
	private int zoomLevel;
	private float resetTimer;
	private float frameTimer;
	private Color currentFrameColor;

	bool mapWebViewLoaded;
	List<CachedTouch> currentTouches = new List<CachedTouch>();

	public bool WebViewIsReady {
		get {
			// Set by the LoadFinished callback and cleared again whenever the view is recreated.
			return mapWebViewLoaded;
		}
	}

	public bool WebViewIsDisplaying {
		get {
			return (mapWebView != null && mapWebView.Active && transparency > 0);
		}
	}

	public Rect WebViewDisplayRect {
		get {
			return webRect;
		}
	}

	void OnGUI() {
		if (mapWebView == null) {
			return;
		}
		// Non-iPhone platforms draw through EECustomDraw with alpha carried in GUI.color; iPhone
		// draws through OnWebGUI with opacity scaled to 0..100.
		if (ShouldUseCachedInput()) {
			GUI.color = new Color(1f, 1f, 1f, transparency);
			mapWebView.EECustomDraw(webRect);

			GUI.color = new Color(1, 1, 1, 1);
		} else if (transparency > 0) {
			mapWebView.OnWebGUI((int)webRect.x, (int)webRect.y, (int)webRect.width, (int)webRect.height, 100 * Mathf.Clamp01(transparency));
		}
		if (WebViewFrameTex != null) {
			GUI.color = currentFrameColor;
			// The frame colour already has its alpha multiplied by the view's transparency, so the
			// frame fades together with the page.
			EEGUIHelper.DrawSplicedTexture(WebViewFrameTex, WebViewFrameAlignment.GetCalculatedRect(webRect), WebViewFrameSlices);
			GUI.color = new Color(1, 1, 1, 1);
		}
	}

	void Update() {
		//count down to when we should reset
		if (ResetWebViewDuration > 0) {
			resetTimer += Time.deltaTime;
			// Subtracting keeps the overshoot: with 1800 seconds, a timer at 1800.02 resets the
			// view and continues from 0.02. A duration of 0 or less turns the periodic reset off.
			if (resetTimer > ResetWebViewDuration) {
				resetTimer -= ResetWebViewDuration;
				ResetWebView();
			}
		}

		if (mapWebView == null) {
			return;
		}

		if (Application.isEditor) {
			//ensure we're updating with the alignment. Improves debug experience.
			webRect = WebViewAlignment;
		}

		//do our fading counters
		fadeTimer += Time.deltaTime;
		frameTimer += Time.deltaTime * FrameAlphaChangeRate;
		// Example: with fadeDuration 5 and fadeTimer 2, tVal is 0.4, so transparency is 0.4 when
		// fading in and 0.6 when fading out. A zero duration jumps straight to the end state.
		float tVal = fadeDuration > 0 ? fadeTimer / fadeDuration : 1;
		transparency = fadingIn ? tVal : 1 - tVal;

		// frameTimer wraps within 0..2 and is folded into a triangle wave, so 1.5 gives a lerp
		// factor of 0.5, and the frame colour swings back and forth between FrameColorMin and
		// FrameColorMax.
		if (frameTimer > 2) {
			frameTimer -= 2;
		}
		currentFrameColor = Color.Lerp(FrameColorMin, FrameColorMax,
		                               frameTimer > 1 ? 2 - frameTimer : frameTimer);
		currentFrameColor.a *= Mathf.Clamp01(transparency);


		//code to update the state and visibility of the webview
		if (mapWebViewLoaded) {
			// Active is toggled only after the page has finished loading.
			if (transparency > 0 && !mapWebView.Active) {
				mapWebView.Active = true;
			} else if (transparency <= 0 && mapWebView.Active) {
				mapWebView.Active = false;
			}
		}

		// update all interactions based on finger data...
		if (WebViewIsDisplaying && CanInteractWithMapView() && ShouldUseCachedInput()) {
			CachedInputMoveLogic();
			CachedInputZoomLogic();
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
		currentTouches.Clear();
	}

	void init() {
		ResetWebView();
	}

	void registerListeners() {
		// The same platform check guards both adding and removing listeners, so the subscriptions
		// always match.
		if (ShouldUseCachedInput()) {
			TUIO_InputParser.TouchStartedEvent += OnTouchDown;
			TUIO_InputParser.TouchFinishedEvent += OnTouchFinished;
		}
	}

	void unregisterListeners() {
		if (ShouldUseCachedInput()) {
			TUIO_InputParser.TouchStartedEvent -= OnTouchDown;
			TUIO_InputParser.TouchFinishedEvent -= OnTouchFinished;
		}
	}

	public void ResetWebView() {
		// On Android, the component disables itself and never creates a view.
		if (Application.platform == RuntimePlatform.Android) {
			enabled = false;
			return;
		}

		//always ensure the url is not empty
		WebURL = string.IsNullOrEmpty(WebURL) ? DefaultURL : WebURL;

		webRect = WebViewAlignment.GetCalculatedRect();

		if (mapWebView != null)
		{
			// Any previous view is removed before a new one is created, so only one MapView exists
			// at a time.
			UWKCore.RemoveView(mapWebView);
			mapWebView = null;
		}

		mapWebView = UWKCore.CreateView("MapView", WebURL, WebViewWidth, WebViewHeight);
		if (mapWebView == null) {
			// If the view cannot be created, the component turns itself off, stopping Update and
			// the periodic resets.
			enabled = false;
		} else {
			mapWebView.LoadFinished = OnWebViewLoadFinished;
			mapWebViewLoaded = false;
			RaiseWebViewResetEvent();
			fadingIn = false;
			// Setting fadeTimer to fadeDuration while fading out makes tVal 1 and transparency 0,
			// so a fresh view starts fully hidden.
			fadeTimer = fadeDuration;
			zoomLevel = InitialZoom;
		}
	}

	void RaiseWebViewLatLongRequestedEvent(Vector2 latLong) {
		if (WebViewLatLongRequestedEvent != null) {
			WebViewLatLongRequestedEvent(latLong);
		}
	}

	void RaiseWebViewOpenedEvent() {
		if (WebViewOpenedEvent != null) {
			WebViewOpenedEvent();
		}
	}

	void RaiseWebViewClosedEvent() {
		if (WebViewClosedEvent != null) {
			WebViewClosedEvent();
		}
	}

	void RaiseWebViewResetEvent() {
		if (WebViewResetEvent != null) {
			WebViewResetEvent();
		}
	}

	void OnWebViewLoadFinished(UWKView view) {
		Debug.Log("IBar_WebViewController.OnWebViewLoadFinished");
		mapWebViewLoaded = true;
	}

	void OnTouchDown(CachedTouch t) {
		if (WebViewIsDisplaying && ShouldUseCachedInput()) {
			// At most two fingers are tracked, and their list index serves as the mouse button
			// number. A second finger is accepted anywhere once one finger is on the page. A first
			// finger that lands outside webRect fades the view out instead.
			if (currentTouches.Count < 2) {
				if (currentTouches.Count > 0 || webRect.Contains(t.InitialPos)) {
					currentTouches.Add(t);
					Vector2 fingerPos = t.CurrentPos - CalcWebOffset();
					int touchNumber = currentTouches.Count - 1;
					mapWebView.OnMouseButtonDown((int)fingerPos.x, (int)fingerPos.y, touchNumber);

				} else if (currentTouches.Count == 0) {
					FadeWebView(false);
				}
			}
		}
	}

	void OnTouchFinished(CachedTouch t) {
		if (ShouldUseCachedInput()) {
			for (int i = 0; i < currentTouches.Count; i++) {
				if (t == currentTouches[i]) {
					Vector2 fingerPos = t.CurrentPos - CalcWebOffset();
					int touchNumber = i;
					int fingerPosx = (int)fingerPos.x;
					int fingerPosy = (int)fingerPos.y;

					// A release with x in 257–512 and y in 487–512, relative to the view, is
					// reported at y 486.
					if (fingerPosx > 256 && fingerPosx <= 512) {
						if (fingerPosy > 486 && fingerPosy <= 512) {
							fingerPosy = 486;
						}
					}
					mapWebView.OnMouseButtonUp(fingerPosx, fingerPosy, touchNumber);
					Debug.LogError("MouseUP: " + touchNumber + "\n" + fingerPosy);
				}
			}
			//after all operations, remove the thing
			currentTouches.Remove(t);
		}
	}


	public void SetLatLongRequest(Vector2 latLong) {
		zoomLevel = InitialZoom;
		// InvariantCulture keeps '.' as the decimal separator. For example, latitude 51.5 and
		// longitude -0.12 with InitialZoom 5 give "setlatlong(51.5, -0.12, 5)".
		string js = "setlatlong(" + latLong.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + latLong.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + zoomLevel + ")";
		Debug.Log("IBar_WebViewController.SetLatLongRequest: " + js);
		this.mapWebView.EvaluateJavaScript(js);
		this.RaiseWebViewLatLongRequestedEvent(latLong);
	}

	void CachedInputMoveLogic() {
		if (currentTouches.Count == 1) {

			Vector2 fingerPos = currentTouches[0].CurrentPos - CalcWebOffset();

			//Tell the webview where the mouse is. Used for webview to fire mouse over event properly
			mapWebView.SetMousePos((int)fingerPos.x, (int)fingerPos.y);
		}
	}

	void CachedInputZoomLogic() {
		if (currentTouches.Count == 2) {
			for (int i = 0; i < currentTouches.Count; i++) {
				Vector2 initialTouch1 = currentTouches[0].InitialPos;
				Vector2 initialTouch2 = currentTouches[1].InitialPos;

				Vector2 currentTouch1 = currentTouches[0].CurrentPos;
				Vector2 currentTouch2 = currentTouches[1].CurrentPos;

				float initialDistance = Vector2.Distance(initialTouch1, initialTouch2);
				float currentDistance = Vector2.Distance(currentTouch1, currentTouch2);

				// Example with ZoomInputMod 1: fingers starting 200 apart and now 90 apart give
				// 0.55, which lowers zoomLevel by one. Spreading them to 320 apart gives -0.6,
				// which raises it by one. Values between -0.5 and 0.5 do nothing.
				float distanceChangePercentage = 1 - ((ZoomInputMod * currentDistance) / (initialDistance));
				bool reachedZoomLimit = false;
				if (distanceChangePercentage > 0.5f) {
					reachedZoomLimit = true;
					zoomLevel -= 1;
				} else if (distanceChangePercentage < -0.5f) {
					reachedZoomLimit = true;
					zoomLevel += 1;
				}

				if (reachedZoomLimit) {
					Debug.LogWarning(string.Empty + zoomLevel + " | " + distanceChangePercentage);
					if (ZoomShouldUseScroll) {
						// When scrolling is used, a positive value (fingers moved closer) scrolls
						// one step in the positive direction, and a negative value scrolls one
						// step in the negative direction.
						int scrollDir = distanceChangePercentage > 0 ? 1 : -1;
						mapWebView.OnScrollWheel(scrollDir);
					} else {
						this.mapWebView.EvaluateJavaScript("setzoom(" + zoomLevel + ")");
					}

					//reset both touches
					OnTouchFinished(currentTouches[1]);
					OnTouchFinished(currentTouches[0]);
				}
			}
		}
	}

	bool ShouldUseCachedInput() {
		// "Cached input" means every platform except the iPhone player.
		return Application.platform != RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// Acts only when the fade direction changes, unless forceSwitch is set. newTVal picks the
	/// starting point: 0.5 with fadeDuration 5 sets fadeTimer to 2.5, so the fade begins halfway
	/// through.
	/// </summary>
	public void FadeWebView(bool toState, bool forceSwitch = false, float newTVal = 0) {
		if (fadingIn != toState || forceSwitch) {
			fadingIn = toState;
			fadeTimer = newTVal * fadeDuration;
			if (fadingIn) {
				RaiseWebViewOpenedEvent();
			} else {
				RaiseWebViewClosedEvent();
			}
		}
	}

	Vector2 CalcWebOffset() {
		return new Vector2(webRect.x, webRect.y);
	}

	bool CanInteractWithMapView() {
		// Touch-driven move and zoom run only once the page has loaded and the view is active.
		return mapWebViewLoaded && mapWebView.Active;
	}

}
