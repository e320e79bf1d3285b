/*
 * Installs itself on enable as the static TUIO touch parser and remaps each raw touch through a
 * calibration rectangle. Touches inside are scaled about the rectangle's centre, and touches
 * outside are scaled away from the nearest edge. Each region then adds an offset measured as a
 * fraction of the screen. Values are loaded at Start, tuned through a slider panel toggled with G,
 * and saved with Ctrl+S.
 */
using UnityEngine;

using System;

using EE.Input;
using DORTANEX.Helper;


using System.Reflection;

using DI_GUI;

public class IBar_InputMod : MonoBehaviour, TUIO_InputParser.iInputParser {
	///////
	//Nested.
	[Serializable]
	public class InputMod {
		/// <summary>
		/// A ScaleMod of 1 with an OffsetMod of 0 leaves coordinates unchanged; OffsetMod is a
		/// fraction of screen width or height.
		/// </summary>
		public float ScaleMod;
		public float OffsetMod;
	}

	///////////
	//Serialisable
	public bool ShouldParse;
	public bool ShowGUI;
	public bool ShowCustomisableGUI;
	public Alignment StandardInputZoneAlignment;
	public Alignment GUIAlignment;

	public InputMod CentreXMod;
	public InputMod CentreYMod;
	public InputMod LeftMod;
	public InputMod RightMod;
	public InputMod TopMod;
	public InputMod BottomMod;
	///////

	//References

	///////
	//Local.
	private FieldInfo cachedTouchPositionField;

	/// <summary>
	/// With ShouldParse off, positions pass through untouched.
	/// </summary>
	Vector2 TUIO_InputParser.iInputParser.ParseTouch(Vector2 toParse) {
		if (!ShouldParse) {
			return toParse;
		}

		Rect inputRect = StandardInputZoneAlignment;
		Vector2 cachedTouchPos = toParse;
		Vector2 toOffset = cachedTouchPos;
		if (inputRect.Contains(cachedTouchPos)) {
			//Centre.
			float relX = cachedTouchPos.x - inputRect.center.x;
			// Example: centre x 200, touch x 250, ScaleMod 2 and OffsetMod 0 give 250 + 50 × 1 =
			// 300.
			toOffset.x += (relX * (CentreXMod.ScaleMod - 1)) + (CentreXMod.OffsetMod * Screen.width);

			float relY = cachedTouchPos.y - inputRect.center.y;
			toOffset.y += (relY * (CentreYMod.ScaleMod - 1)) + (CentreYMod.OffsetMod * Screen.height);
		} else {
			//Left/right.
			if (cachedTouchPos.x < inputRect.x) {
				// X and Y are handled independently, so a corner touch gets both a side and a top
				// or bottom correction. Example: left edge 100, touch 50 and LeftMod scale 2 give
				// relX -50 and x 0.
				float relX = cachedTouchPos.x - inputRect.x;
				toOffset.x += (relX * (LeftMod.ScaleMod - 1)) + (LeftMod.OffsetMod * Screen.width);
			} else if (cachedTouchPos.x > inputRect.xMax) {
				float relX = cachedTouchPos.x - inputRect.xMax;
				toOffset.x += (relX * (RightMod.ScaleMod - 1)) + (RightMod.OffsetMod * Screen.width);
			}

			//Top/bottom.
			if (cachedTouchPos.y < inputRect.y) {
				float relY = cachedTouchPos.y - inputRect.y;
				toOffset.y += (relY * (TopMod.ScaleMod - 1)) + (TopMod.OffsetMod * Screen.height);
			} else if (cachedTouchPos.y > inputRect.yMax) {
				float relY = cachedTouchPos.y - inputRect.yMax;
				toOffset.y += (relY * (BottomMod.ScaleMod - 1)) + (BottomMod.OffsetMod * Screen.height);
			}
		}

		return toOffset;
	}

	///////

	void Start() {
		// On the first run the inspector values become the saved defaults; after that, saved
		// values replace them.
		if (!IBar_ConfigHelper.HasSavedInputModState()) {
			//Save initial values.
			IBar_ConfigHelper.SaveInputModState(StandardInputZoneAlignment, CentreXMod, CentreYMod, LeftMod, RightMod, TopMod, BottomMod);
		}

		//Get.
		IBar_ConfigHelper.GetSavedInputModState(out StandardInputZoneAlignment, out CentreXMod, out CentreYMod, out LeftMod, out RightMod,
			out TopMod, out BottomMod);
	}

	void OnEnable() {
		// The most recently enabled instance becomes the parser.
		TUIO_InputParser.InputParser = this;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.G)) {
			ShowCustomisableGUI = !ShowCustomisableGUI;

			// The cursor is shown only while the calibration panel is open.
			Screen.showCursor = ShowCustomisableGUI;
		}

		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.S)) {
				//Save.
				IBar_ConfigHelper.SaveInputModState(StandardInputZoneAlignment, CentreXMod, CentreYMod, LeftMod, RightMod, TopMod, BottomMod);
			}
		}
	}

	void OnGUI() {
		if (!ShowGUI) {
			return;
		}

		GUI.Box(StandardInputZoneAlignment, string.Empty);

		if (ShowCustomisableGUI) {
			// Inside the group, coordinates are relative to the panel, so x and y are zeroed. Rows
			// are one fourteenth of the panel height, with labels in the left third and sliders in
			// the rest.
			Rect adjRect = GUIAlignment;
			GUI.BeginGroup(adjRect);
			adjRect.x = 0;
			adjRect.y = 0;

			Rect currentLabelRect = new Rect(0, 0, adjRect.width / 3, adjRect.height / 14);
			Rect currentSliderRect = new Rect(currentLabelRect.xMax, currentLabelRect.y, adjRect.width - currentLabelRect.width, currentLabelRect.height);

			currentLabelRect.y += currentLabelRect.height * 1;
			currentSliderRect.y += currentSliderRect.height * 1;
			if (GUI.Button(currentLabelRect, "ResetFrame: " + StandardInputZoneAlignment.RelativeRect)) {
				StandardInputZoneAlignment.RelativeRect = new Rect(.5f, .5f, 1, 1);
			}
			// Only the zone's width and height have sliders, each ranging from 0 to 1.
			StandardInputZoneAlignment.RelativeRect.width = GUI.HorizontalSlider(currentSliderRect, StandardInputZoneAlignment.RelativeRect.width, 0, 1);

			currentLabelRect.y += currentLabelRect.height * 1;
			currentSliderRect.y += currentSliderRect.height * 1;
			StandardInputZoneAlignment.RelativeRect.height = GUI.HorizontalSlider(currentSliderRect, StandardInputZoneAlignment.RelativeRect.height, 0, 1);

			currentLabelRect.y += currentLabelRect.height * 1;
			currentSliderRect.y += currentSliderRect.height * 1;

			// Each mod takes two rows, one for scale and one for offset, so the cursor advances by
			// two.
			DrawSliderForInputMod(CentreXMod, "CentreXMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			DrawSliderForInputMod(CentreYMod, "CentreYMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			DrawSliderForInputMod(LeftMod, "LeftMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			DrawSliderForInputMod(RightMod, "RightMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			DrawSliderForInputMod(TopMod, "TopMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			DrawSliderForInputMod(BottomMod, "BottomMod", currentLabelRect, currentSliderRect);
			currentLabelRect.y += currentLabelRect.height * 2;
			currentSliderRect.y += currentSliderRect.height * 2;

			GUI.EndGroup();
		}
	}

	#region Private Funcs
	/// <summary>
	/// Rects are structs, so moving y here only affects the offset row, not the caller. InputMod is
	/// a class, so slider edits persist. Clicking a label restores the neutral value.
	/// </summary>
	private void DrawSliderForInputMod(InputMod forMod, string modName, Rect initialLabelRect, Rect initialSliderRect) {
		if (GUI.Button(initialLabelRect, modName + ": Scale: " + forMod.ScaleMod)) {
			forMod.ScaleMod = 1;
		}
		forMod.ScaleMod = GUI.HorizontalSlider(initialSliderRect, forMod.ScaleMod, -4, 4);

		initialLabelRect.y += initialLabelRect.height;
		initialSliderRect.y += initialSliderRect.height;

		if (GUI.Button(initialLabelRect, modName + ": Offset: " + forMod.OffsetMod)) {
			forMod.OffsetMod = 0;
		}
		forMod.OffsetMod = GUI.HorizontalSlider(initialSliderRect, forMod.OffsetMod, -4, 4);
	}
	#endregion
}
