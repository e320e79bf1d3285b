/*
 * Drives a camera from the gyroscope, with an optional compass start heading and a drag to turn
 * it. Awake wraps the camera in two new parents. The grandparent carries only the yaw from
 * heading, and the parent holds the fixed tilt set in fixScreenOrientation. The camera's local
 * rotation is the gyro attitude times a per-orientation correction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonoGyro : MonoBehaviour
{		
	private Gyroscope gyro;
	private Compass compass;
	private Quaternion quatMult;
	private Quaternion quatMap;
	private ScreenOrientation prevScreenOrientation; 
	
	private GameObject camParent;
	private GameObject camGrandparent;
	public float heading;
	public float Pitch;
	public bool touchRotatesHeading = false;
	private float headingAtTouchStart;
	private float pitchAtTouchStart;
	private Vector2 mouseStartPoint;
	private Vector2 screenSize;
	private Vector3 eulerRot;
	public bool setZeroToNorth = true;
	/// <summary>
	/// Static, so every instance shares the result of the last gyroscope check.
	/// </summary>
	public static bool gyroSupported = false;	
	
	
	//==============================================================
	//set up the unity specific game object relationships necessary for gyro
	void Awake()
	{
		Transform holder = transform.parent;
		camParent = new GameObject("camParent");
		camParent.transform.position = transform.position;
		transform.parent = camParent.transform;
		camGrandparent = new GameObject("camGrandParent");
		camGrandparent.transform.position = transform.position;
		camParent.transform.parent = camGrandparent.transform;
		// The grandparent takes the camera's old place under its original parent.
		camGrandparent.transform.parent = holder;
		
		//set up the gyroscope
		gyroSupported = SystemInfo.supportsGyroscope;
		
		if (gyroSupported)
		{
			prevScreenOrientation = Screen.orientation;
			gyro = Input.gyro;
			gyro.enabled = true;
			if (setZeroToNorth)
			{
				compass = Input.compass;
				compass.enabled = true;		
			}
			
			
			fixScreenOrientation();
		}
		// Runs even without a gyroscope, so the screen stays awake in any scene that uses this
		// component.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	//==============================================================
	
	void Start()
	{
		if (gyroSupported)
		{
			if (setZeroToNorth)
			StartCoroutine(turnToFaceNorth());
		}
		
		//useful for turning touch input into a rate-based scalar
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
	}

	//==============================================================
	//aligns the heading with magnetic north once the compass has settled
	IEnumerator turnToFaceNorth()
	{
		// Reads the compass a single time, one second after Start. Later compass changes do not
		// move the heading.
		yield return new WaitForSeconds(1f);
		heading = Input.compass.magneticHeading;
	}
	//==============================================================
	
	//this is the main method to update the gyro each frame
	//this is driven by device movement as registered by the gyro but
	//can be changed later if necessary to account for the touch method as well
	void Update()
	{
		if (gyroSupported)
		{
			quatMap = gyro.attitude;
			transform.localRotation = quatMap * quatMult;
		}
		
		if(touchRotatesHeading)
		{
			GetTouchMouseInput();
		}
		
	   // Only the y of eulerRot is ever set, so the grandparent gets pure yaw and its x and z stay
	   // zero.
	   eulerRot.y = heading;
	   camGrandparent.transform.localEulerAngles = eulerRot;
	}
	
	//reset the orientation but this needs to be messed with when unity is updated to account
	//for specific device to eye switching dynamics
	void checkAutoRotation()
	{
		if (prevScreenOrientation != Screen.orientation)
			fixScreenOrientation();
		prevScreenOrientation = Screen.orientation;
	}
	
	//==============================================================
	//the offset necessary in the absence of the gyro's forward vector
	void fixScreenOrientation()
	{
		// Each pair of opposite sides differs by half a turn about the view axis. Any other
		// orientation keeps the previous quatMult.
		camParent.transform.eulerAngles = new Vector3(90,0,0);
		
		if (Screen.orientation == ScreenOrientation.LandscapeLeft)
		    quatMult = new Quaternion(0,0,1,0); 
		else if (Screen.orientation == ScreenOrientation.LandscapeRight)
		    quatMult = new Quaternion(0,0,0,1); 
		else if (Screen.orientation == ScreenOrientation.Portrait)
		    quatMult = new Quaternion(0,0,0.7071f,0.7071f); 
		else if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		    quatMult = new Quaternion(0,0,-0.7071f,0.7071f); 
	//==============================================================
	}
	
	//==============================================================
	//an alternative to gyro interaction
	private void GetTouchMouseInput()
	{
		//there are more conclusions that can be drawn from a touch event
		//deltaTime, seeing Input.touches, general up and down velocity
		
		Vector2 delta = new Vector2();
		
		if(Input.GetMouseButtonDown(0)) //the first time it happens
		{
			mouseStartPoint = Input.mousePosition;
			headingAtTouchStart = heading;
		}
		else if(Input.GetMouseButton(0))
		{
			// Example: on a 640-pixel-wide screen, a 320-pixel drag to the right gives delta 0.5,
			// so heading moves 50 degrees from its value at the press.
			delta.x = (Input.mousePosition.x - mouseStartPoint.x) / screenSize.x;			
			heading = headingAtTouchStart + delta.x * 100;
			// The C# % operator keeps the sign, so a leftward drag can give a negative heading,
			// which still works as an Euler angle.
			heading = heading % 360;
		
		}
	}//==============================================================
}
