/*
 * A pressable button that either toggles the visibility of every content object of one node type
 * or sends a preset lat/long and zoom to the idle state manager. It tints itself through its
 * colour changer.
 */
using UnityEngine;

using System.Collections.Generic;

public class IBar_UIButton : MonoBehaviour {
	//Nested
	public enum ButtonBehaviourType {
		Unknown,
		NodeToggle,
		LatLongToggle
	}
	
	////////////
	//Serialisable.
	public ButtonBehaviourType ButtonType;
	public MaterialColorChanger_ZALDEFENEdit ColorChanger;

	//NodeToggle Exlusive
	public IBar_Data_Node.IBar_NodeType NodeToggle_Type;
	public IBar_ContentCreator NodeToggle_ContentCreator;

	//LatLongToggle Exclusive.
	public Vector2 LatLongToggle_LatLong;
	public bool LatLongToggle_AffectLatLong = true;
	public float LatLongToggle_ZoomVal;
	public bool LatLongToggle_AffectZoom = true;
	public bool LatLongToggle_IncrementZoom;
	public IBar_State_Idle LatLongToggle_IdleManager;
	////////////

	////////////
	//Local
	////////////
	#region Unity functions
	void Start() {
		// Applies the active colour at once, without animation.
		SetColorChanger(true, true);
	}
	#endregion

	/// <summary>
	/// Returns false for Unknown or a missing target, and true otherwise.
	/// </summary>
	public bool PressButton() {
		switch (ButtonType) {
			case ButtonBehaviourType.NodeToggle:
				return NodeToggleLogic();
			case ButtonBehaviourType.LatLongToggle:
				return LatLongToggleLogic();
			case ButtonBehaviourType.Unknown:
			default:
				return false;
		}
	}

	#region Private Funcs
	private bool NodeToggleLogic() {
		if (NodeToggle_ContentCreator == null) {
			return false;
		}

		bool toActiveState = false;

		List<GameObject> relevantGameObjects = NodeToggle_ContentCreator.GetGameObjectsForNodeType(NodeToggle_Type);
		if (relevantGameObjects != null && relevantGameObjects.Count > 0) {
			GameObject first = relevantGameObjects[0];
			// The first object's state decides for all: if it is active, every object is
			// deactivated, so mixed states become uniform. An empty or null list changes nothing
			// but still returns true.
			toActiveState = !first.activeSelf;

			foreach (GameObject go in relevantGameObjects) {
				if (go != null) {
					go.SetActive(toActiveState);
				}
			}

			//Color.
			SetColorChanger(toActiveState);
		}

		return true;
	}

	private bool LatLongToggleLogic() {
		if (LatLongToggle_IdleManager == null) {
			return false;
		}

		if (LatLongToggle_AffectLatLong) {
			LatLongToggle_IdleManager.SetCameraLatLong(LatLongToggle_LatLong);
		}

		if (LatLongToggle_AffectZoom) {
			if (LatLongToggle_IncrementZoom) {
				LatLongToggle_IdleManager.IncrementCameraZoom(LatLongToggle_ZoomVal);
			} else {
				LatLongToggle_IdleManager.SetCameraZoom(LatLongToggle_ZoomVal);
			}
		}

		return true;
	}

	/// <summary>
	/// Instant mode jumps to colour value 1 or 0; otherwise an animated sequence starts.
	/// </summary>
	private void SetColorChanger(bool toActiveColor, bool instantly = false) {
		if (ColorChanger != null) {
			if (instantly) {
				float setTo = toActiveColor ? 1 : 0;
				ColorChanger.SetColorAndStopSequence(setTo);
			} else {
				ColorChanger.StartSequence(toActiveColor, MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType.AtColor1Or2, true);
			}
		}
	}
	#endregion
}
