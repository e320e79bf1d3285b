/*
 * Holds scene references and callback methods. Starting the presenter fade fades in the avatar and
 * starts the sequence manager's particles, another callback plays a sound clip, two callbacks
 * switch emission on every listed icon particle system, and the scan callbacks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValmevexSequencerContents : MonoBehaviour
{
	#region MEMBER_VARIABLES
	public ParticleSystem particleTrail;
	
	public ValmevexAvatarManager Avatar;
	
	public ParticleSystem particleAvatar;
	
	public ValmevexSequenceManager SeqManager;
	
	public List<ParticleSystem> IconParticles;
	#endregion
	
	#region UNITY_METHODS
    void Start() 
    {
    	
	}
	
    void Update() 
    {
		
	}
	#endregion
	
	#region EVENTS
	void fadePresenter_Start()
	{
		Avatar.FadeInAvatar();
		
		SeqManager.DoParticles();
	}
	
	void particleScan_On()
	{
	}
	
	void particleScan_Off()
	{
	}
	
	void fireSwoosh()
	{
		SoundManager.PlayClip("Whoosh2", false, 1f, 0f);		
	}
	
	void turnParticlesOff()
	{
		
		foreach(ParticleSystem p in IconParticles)
		{
			p.enableEmission = false;
		}
		
	}
	
	void turnParticlesOn()
	{
		foreach(ParticleSystem p in IconParticles)
		{
			p.enableEmission = true;
		}
	}
	#endregion
}
