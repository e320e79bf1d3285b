/*
 * Draws OverlayTexture with the shared instruction-texture helper on every GUI pass.
 */
using UnityEngine;

public class ZALDEFENGame_Overlay : MonoBehaviour {
	
	public Texture2D OverlayTexture;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI(){
		QualaRenGUI.DrawInstructionTexture(OverlayTexture, 3.4133334f);
	}
}
