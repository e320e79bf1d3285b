/*
 * In the editor when EditorShouldAffect is set, or on a platform listed in PlatformsToAffect,
 * Start applies a fixed content rotation and disables the gyro controller. Update runs on every
 * platform. There, horizontal drag of the first active TUIO touch sets a spin speed for the viewer
 * about its local up axis, and the speed decays to zero once touches stop.
 */
using UnityEngine;
using Interface;

public class ZALDEFENGyroInputHelper : MonoBehaviour
{
	public Transform ViewerTransform;
	public Vector3 ViewerUpAxis = new Vector3(0.0f,1.0f,0.0f);
	public float ViewerRotRate = 1.0f;
	/// <summary>
	/// Zero or less turns the speed clamp off.
	/// </summary>
	public float ViewerMaxRotSpeed = 0.0f;

	public Transform ContentTransform;
	public Vector3 StandardContentTransformRotation;
	public RuntimePlatform[] PlatformsToAffect;
	public bool EditorShouldAffect = false;

	public GyroControllerBehaviour GyroController;

	private float rotVelocity = 0.0f;

	// Use this for initialization
	void Start ( )
	{
		bool shouldAffect = false;
		if(Application.isEditor)
		{
			shouldAffect = EditorShouldAffect;
		}
		else
		{
			for(int i=0; i<PlatformsToAffect.Length; ++i)
			{
				if(PlatformsToAffect[ i ] == Application.platform)
				{
					shouldAffect = true;
					break;
				}
			}
		}
		
		if(shouldAffect)
		{
			ApplyInitialContentRotation ( );
			if(GyroController!=null)
			{
				GyroController.enabled = false;
			}
		}
	}
	// Update is called once per frame
	void Update ( )
	{
		if ( ViewerTransform == null ) return;
		
		var activeTouches = TUIO_InputParser.ActiveTouches;
		if(activeTouches!=null && activeTouches.Count > 0)
		{
			//grab first touch
			var firstTouch = activeTouches[0];
			
			// The delta is divided by screen width, so a drag across the full width with
			// ViewerRotRate 1 gives a speed of 1.
			rotVelocity = ViewerRotRate * firstTouch.CurrentDelta.x / Screen.width;
			
			//clamp it
			rotVelocity = ViewerMaxRotSpeed > 0.0f ? Mathf.Clamp ( rotVelocity, -ViewerMaxRotSpeed, ViewerMaxRotSpeed ) : rotVelocity;
		}
		
		ViewerTransform.RotateAroundLocal ( ViewerUpAxis, rotVelocity );
		
		// Decays by Time.deltaTime each frame, so a speed of 0.5 at 60 fps reaches zero after
		// about 30 frames without touches.
		rotVelocity = Mathf.MoveTowards ( rotVelocity, 0.0f, Time.deltaTime );
	}
	
	void ApplyInitialContentRotation()
	{
		if ( ContentTransform != null )
		{
			ContentTransform.localRotation = Quaternion.Euler ( StandardContentTransformRotation );
		}
	}
}
