/*
 * Holds the gravity for a scene. Enabling applies scenePhysics to Physics.gravity, SetScenePhysics
 * changes both, and disabling puts Physics.gravity back to standard gravity while the stored field
 * keeps the scene's value. SharedInstance points to whichever instance ran Awake last.
 */
using UnityEngine;

public class QualaRen_PhysicsManager : MonoBehaviour 
{
	#region Static Defs
	public static QualaRen_PhysicsManager SharedInstance;
	#endregion
	
	#region Scene Variables
	public Vector3 scenePhysics = new Vector3(0, -9.81f, 0); //m/s^2
	#endregion
	
	#region MonoBehaviour Callbacks
	private void Awake( )
	{
		SharedInstance = this;
	}
	
	private void OnEnable( )
	{
		Physics.gravity = scenePhysics;
	}
	
	private void OnDisable( )
	{
		ResetPhysics();	
	}
	#endregion
	
	private void ResetPhysics( )
	{
		Physics.gravity = new Vector3(0, -9.81f, 0);
	}
	
	public void SetScenePhysics( Vector3 dir )
	{
		scenePhysics = dir;
		Physics.gravity = dir;
	}
}
