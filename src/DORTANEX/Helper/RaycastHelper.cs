/*
 * Casts a ray from a camera through a screen point into the 3D physics scene. It returns the
 * GameObject of the first collider hit, or a component of type T on that object.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	//  This package provides helper functions for raycasting from a camera into the scene
	//  Works with base Unity API.
	
	public class RaycastHelper
	{	
		public static GameObject Raycast(Camera fromCamera, Vector3 atPos, int withLayerMask = -1)
		{
			if(fromCamera == null)
			{
				return null;
			}
			
			Ray ray = fromCamera.ScreenPointToRay(atPos);
			RaycastHit hit;
			// The default mask of -1 includes every layer; 99999 is passed as the maximum ray
			// distance.
			if(Physics.Raycast(ray, out hit, 99999, withLayerMask))
			{
				return hit.collider.gameObject;
			}
			
			return null;
		}
		
		public static T Raycast<T>(Camera fromCamera, Vector3 atPos, int withLayerMask = -1)
			where T : MonoBehaviour
		{
			GameObject hitObject = Raycast(fromCamera, atPos, withLayerMask);
			
			if(hitObject != null)
			{
				return hitObject.GetComponent<T>();
			}
			
			return default(T);
		}
		
	}
}
