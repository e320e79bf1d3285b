/*
 * Drives a full-screen swipe slideshow. Start builds an EESlider from TexturesToShow and
 * Calculation.ScreenRect, OnGUI draws it with ContentSpacing, and Update turns left-mouse drags
 * into horizontal offsets for it. Only the Swipe behaviour exists, and within it only press and
 * drag act.
 */
using UnityEngine;
using System.Collections.Generic;
using DI_GUI;

public class SlideshowController : MonoBehaviour
{
	public enum SlideshowBehaviourType
	{
		Swipe,
	}
	
	public List<Texture> TexturesToShow;
	public SlideshowBehaviourType SlideshowType;
	
	public Alignment ContentAlignment;
	public float ContentSpacing;
	
	public float FallbackSpeed;
	
	private EESlider slider;
	
	
	/// <summary>
	/// Runs once per GUI event, so it can draw several times in one frame.
	/// </summary>
	void OnGUI()
	{
		slider.DrawSlider(Calculation.ScreenRect, ContentSpacing, true);
	}
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	

	
	void OnDisable()
	{
		unregisterListeners();
	}
	
	#region INITIALIZATION
	#region INITIALIZATION - INIT
	private void init()
	{
		slider = new EESlider(TexturesToShow, Calculation.ScreenRect, OnSliderButtonPressed);
		slider.UseCapPivot = true;
		slider.CapPivot = 0.5f;
	}
	#endregion
	#region INITIALIZATION - LISTENERS
	private void registerListeners()
	{
	}
	
	private void unregisterListeners()
	{
	}
	#endregion
	#endregion
	
	
	#region CALLBACKS - SETUP
	private void OnSliderButtonPressed(string texName)
	{
	}
	#endregion
	
	
	#region CALLBACKS - UPDATE
	void Update()
	{
		// Checked in this order so the press frame, where GetMouseButton is also true, goes only
		// to TouchDownLogic; on the release frame GetMouseButton is false, so TouchUpLogic is
		// reached.
		if (Input.GetMouseButtonDown(0))
		{
			TouchDownLogic(Input.mousePosition);	
		}
		else if (Input.GetMouseButton(0))
		{
			TouchLogic(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			TouchUpLogic(Input.mousePosition);
		}
		else
		{
			NoTouchLogic();
		}
	}
	
	private float currentOffset;
	private float initialOffset;
	public float TransitionOffsetCap = 50f; 
	private Vector3 initialTouchPos;
	private Vector3 previousTouchPos;
	
	private int currentContentIndex;
	
	
	private Texture2D tex1;
	private Texture2D tex2;
	private Texture2D tex3;
	
	private Rect rect1;
	private Rect rect2;
	private Rect rect3;
	
	private void TouchLogic(Vector3 touchPos)
	{
		switch (SlideshowType)
		{
			case SlideshowBehaviourType.Swipe:
			{
				// Per-frame horizontal delta: going from x 100 last frame to 130 now adds 30;
				// storing the position makes the next delta relative to this frame.
				slider.IncrementSliderOffset(touchPos.x - previousTouchPos.x);
				previousTouchPos = touchPos;
			}
			break;
		}
	}
	
	private void TouchDownLogic(Vector3 touchPos)
	{
		switch (SlideshowType)
		{
			case SlideshowBehaviourType.Swipe:
			{
				// Seeds the reference point so the first drag frame measures from the press
				// position, not from a stale one.
				previousTouchPos = touchPos;
			}
			break;
		}
	}
	
	private void TouchUpLogic(Vector3 touchPos)
	{
		switch (SlideshowType)
		{
			case SlideshowBehaviourType.Swipe:
			{
				
			}
			break;
		}
	}
	
	private void NoTouchLogic()
	{
		switch (SlideshowType)
		{
			case SlideshowBehaviourType.Swipe:
			{
				
			}
			break;
		}
	}
	#endregion
}
