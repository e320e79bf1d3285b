/*
 * Static float helpers for clamping, absolute value and time-driven interpolation. GetLerpValue
 * turns elapsed time over a duration into a 0..1 factor, and MoveToValue steps a value toward a
 * target without overshooting it.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class FloatHelper
	{
		#region Constructor
		public FloatHelper() {}
		#endregion
		
		public static float Clamp(float val, float minCap, float maxCap)
		{
			if(val < minCap)
			{
				val = minCap;
			}
			
			if(val > maxCap)
			{
				val = maxCap;
			}
			
			return val;
		}
		
		public static float Abs(float val)
		{
			return (val < 0) ? -(val) : val;
		}
		
		public static float GetLerpValue(float forDuration, float forT, bool clamp = true)
		{
			// A zero duration gives 1, so the interpolation completes at once; for example,
			// duration 2 and elapsed 0.5 give 0.25.
			float lerpValue = (forDuration != 0f) ? (forT / forDuration) : 1f;
			if(clamp)
			{
				lerpValue = Clamp(lerpValue, 0f, 1f);
			}
			
			return lerpValue;
		}
		
		public static float GetLerpValueFromStartTime(float forDuration, float startTime, bool clamp = true)
		{
			// Elapsed time comes from real time since startup, so Time.timeScale does not affect
			// it, and startTime must come from the same clock.
			return FloatHelper.GetLerpValue( forDuration,Time.realtimeSinceStartup - startTime, clamp);
		}
		
		public static float MoveToValue(float toValue, float currentValue, float maxStep, bool clamp = true)
		{
			maxStep = Abs(maxStep); // a little janky, but get the abs value to make sure we are moving 
							    	// towards the toVal in the right direction.
			
			bool shouldClamp ;
			float value;
			
			if( currentValue > toValue )
			{
	        	value  = currentValue - maxStep;
				shouldClamp = value < toValue;
			}
			else
			{
				value  = currentValue + maxStep;
				shouldClamp = value > toValue;
			}
			
			// Example: target 10, current 9 and step 3 give 12, which overshoots and becomes 10
			// when clamp is true.
			if(clamp && shouldClamp)
			{
				value = toValue;
			}
			
			return value;
		}                        
	}
}
