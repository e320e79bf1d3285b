/*
 * Renders the attached camera manually at the end of every frame. In OnRenderImage it draws the
 * image into a rect inset by per-side pixel margins, placed by DrawAlignment, with an optional
 * vertical flip. Margins and flip are edited with Ctrl key combinations, saved through the config
 * helper on each change, and restored in init.
 */
using UnityEngine;

using System.Collections;

using EE.Data.IBar;
using DI_GUI;

public class IBar_ViewportDisplay : MonoBehaviour {
	//References
	public Color ClearColor;

	public RectOffset PixelOffset;
	public Alignment DrawAlignment;

	public Material DrawMaterial;

	#region Unity Functions
	void Start() {
		init();
	}

	void OnEnable() {
		registerListeners();

		//One-time event (don't stop the coroutine when OnDisable occurs).
		StartCoroutine(DrawAtEndOfFrame());
	}

	void OnDisable() {
		unregisterListeners();
	}

	#endregion

	//Functions
	private bool flipY;

	private IEnumerator DrawAtEndOfFrame() {
		while (true) {
			yield return new WaitForEndOfFrame();

			camera.Render();
		}
	}

	private void OnRenderImage(RenderTexture src, RenderTexture dest) {
		//blit the active rendertexture

		GL.Clear(false, true, ClearColor);
		GL.PushMatrix();
		//Set Pixel Coords.
		if (flipY) {
			GL.LoadPixelMatrix(0, Screen.width, 0, Screen.height);
		} else {
			GL.LoadPixelMatrix(0, Screen.width, Screen.height, 0);
		}

		// Margins shrink the reference rect: on a 1920 px screen with left 10 and right 20, x
		// starts at 10 with width 1890. The bottom margin sets the vertical minimum.
		float minX = 0 + PixelOffset.left;
		float adjWidth = Screen.width - PixelOffset.right - minX;
		float minY = 0 + PixelOffset.bottom;
		float adjHeight = Screen.height - PixelOffset.top - minY;

		Rect rectToReference = new Rect(minX, minY, adjWidth, adjHeight);
		Rect rectToDraw = DrawAlignment.GetCalculatedRect(rectToReference);

		Graphics.DrawTexture(rectToDraw, src, DrawMaterial);

		GL.PopMatrix();
	}

	private void Update() {
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			//Independent control for tactility safety.
			bool isInverted = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			// Shift inverts the step, so held keys shrink margins by one pixel per frame instead
			// of growing them.
			int pixelsChangeToUse = isInverted ? -1 : 1;

			if (Input.GetKeyDown(KeyCode.Q)) {
				//Reset.
				PixelOffset = new RectOffset(0, 0, 0, 0);
				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			//Modifying.
			if (Input.GetKey(KeyCode.W)) {
				// W, E, R and T adjust left, right, top and bottom while held, saving on every
				// frame they change.
				PixelOffset.left += pixelsChangeToUse;

				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			if (Input.GetKey(KeyCode.E)) {
				PixelOffset.right += pixelsChangeToUse;

				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			if (Input.GetKey(KeyCode.R)) {
				PixelOffset.top += pixelsChangeToUse;

				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			if (Input.GetKey(KeyCode.T)) {
				PixelOffset.bottom += pixelsChangeToUse;

				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			if (Input.GetKeyDown(KeyCode.U)) {
				//Flipping.
				flipY = !flipY;

				IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
			}

			//Clamping
			PixelOffset.left = Mathf.Clamp(PixelOffset.left, 0, Screen.width);
			PixelOffset.right = Mathf.Clamp(PixelOffset.right, 0, Screen.width);
			PixelOffset.top = Mathf.Clamp(PixelOffset.top, 0, Screen.height);
			PixelOffset.bottom = Mathf.Clamp(PixelOffset.bottom, 0, Screen.height);
		}
	}

	private void init() {
		DrawAlignment.Dimensions = new Vector2(Screen.width, Screen.height);

		RectOffset outOffset;
		bool outFlipY;
		if (!IBar_ConfigHelper.GetSavedViewportState(out outOffset, out outFlipY)) {
			// Without saved state, the flip defaults to on only for the Windows player, and the
			// inspector margins become the saved defaults.
			flipY = Application.platform == RuntimePlatform.WindowsPlayer;
			IBar_ConfigHelper.SaveViewportState(PixelOffset, flipY);
		} else {
			PixelOffset = outOffset;
			flipY = outFlipY;
		}
	}

	private void registerListeners() {
	}

	private void unregisterListeners() {
	}
}
