/*
 * Linear interpolation a + t * (b - a) per component, with t clamped to 0..1 unless clamp is
 * false; a = 0, b = 10, t = 1.5 gives 10 clamped and 15 unclamped.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class VectorHelper
	{
		public static Vector3 LerpVector3(Vector3 a, Vector3 b, float t, bool clamp = true)
		{
			if (clamp)
			{
				t = Mathf.Clamp01(t);
			}
			
	        float x = (a.x + t * (b.x - a.x));
	        float y = (a.y + t * (b.y - a.y));
	        float z = (a.z + t * (b.z - a.z));
	
	        return new Vector3(x, y, z);
		}
		
		public static Vector3 LerpVector2(Vector2 a, Vector2 b, float t, bool clamp = true)
		{
			if (clamp)
			{
				t = Mathf.Clamp01(t);
			}
			
	        float x = (a.x + t * (b.x - a.x));
	        float y = (a.y + t * (b.y - a.y));
	
	        return new Vector2(x, y);
		}		
	}
}
