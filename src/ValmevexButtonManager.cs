/*
 * Animates menu buttons described by AccButtonDesc entries. Opening plays the Intro clip with Idle
 * queued after it and shows the shadow; closing plays Outro and hides the shadow. Every entry
 * needs its animation and shadow assigned.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AccButtonDesc
{
	public string buttonName;
	public AccButton ButtonType;
	public Animation buttonAnimation;
	public Renderer buttonShadow;
}

public class ValmevexButtonManager : MonoBehaviour {
	
	public List<AccButtonDesc> Buttons;
	
	public Renderer PresentatorShadow;
	public AccButtonDesc CurrentButton;
	
	/// <summary>
	/// Opens every entry whose ButtonType matches and closes the rest. If several entries match,
	/// CurrentButton ends up as the last one.
	/// </summary>
	public void OpenButton(AccButton but)
	{
		foreach(AccButtonDesc desc in Buttons)
		{
			if(desc.ButtonType== but)
			{
				desc.buttonAnimation.Play("Intro");
				desc.buttonAnimation.PlayQueued("Idle");	
				desc.buttonShadow.enabled =true;		
				
				CurrentButton = desc;
			}
			else
			{
				desc.buttonAnimation.Play("Outro");
				desc.buttonShadow.enabled =false;
			}
		}
	}
	
	public void OpenAllButtons()
	{
		PresentatorShadow.enabled =true;
		foreach(AccButtonDesc desc in Buttons)
		{
			desc.buttonAnimation.Play("Intro");
			desc.buttonAnimation.PlayQueued("Idle");		
			desc.buttonShadow.enabled =true;
		}
	}
	
	public void CloseAllButtons()
	{		
		PresentatorShadow.enabled =false;
		foreach(AccButtonDesc desc in Buttons)
		{
			desc.buttonAnimation.Play("Outro");			
			desc.buttonShadow.enabled =false;
		}
	}
	
	
	
	/// <summary>
	/// Acts on the entry last stored by OpenButton, or whatever CurrentButton was set to in the
	/// inspector.
	/// </summary>
	public void CloseCurrentButton()
	{ 
		
			CurrentButton.buttonAnimation.Play("Outro");			
			CurrentButton.buttonShadow.enabled =false;		
	}
	public void CloseAllButtons(bool forced)//forced lash button out
	{
		if(forced == true)
		{
			PresentatorShadow.enabled =false;
			foreach(AccButtonDesc desc in Buttons)
			{
				// The Outro time is set to its length both before and after Play, so after Play
				// the clip sits at its end time rather than playing from the start.
				desc.buttonAnimation["Outro"].time = desc.buttonAnimation["Outro"].length;
				desc.buttonAnimation.Play("Outro");			
				desc.buttonAnimation["Outro"].time = desc.buttonAnimation["Outro"].length;

				desc.buttonShadow.enabled =false;
			}
		}
		PresentatorShadow.enabled = !forced;
	}
	
}
