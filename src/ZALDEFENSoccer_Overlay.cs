/*
 * Subclass that declares its own OnGUI, drawing InstructionsTex with the same helper and factor.
 */
using UnityEngine;

public class ZALDEFENSoccer_Overlay : ZALDEFENGame_Overlay {
	
	public static System.Action OnButtonPressed;
	public Texture2D InstructionsTex;
	
	public void OnGUI(){
		QualaRenGUI.DrawInstructionTexture(InstructionsTex, 3.4133334f);
	}
}
