/*
 * Walks and edits transform hierarchies. It finds a component up the parent chain or down into
 * children, and builds a slash-separated path of names from the root. It also sets world position
 * and rotation, and optionally local scale, directly, to match another transform, or interpolated
 * between two. The lerp and match methods both end in UpdateTransform, which ignores a null
 * target.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class TransformHelper
	{	
		#region Constructor
		public TransformHelper(){}
		#endregion
		
		#region Static Interface
		public static T GetComponentInParent<T>(Transform child, bool includeChild = false)
			where T : MonoBehaviour
		{
			if(child == null)
			{
				return default(T);
			}
			
			// With includeChild false the search starts at the parent, so a component on the child
			// itself is never returned. The loop ends after the root, whose parent is null.
			Transform next = (includeChild == true) ? child : child.parent;
			while(next != null)
			{
				T component = next.GetComponent<T>();
				if(component != null)
				{
					return component;
				}
				
				next = next.parent;
			}
			
			return default(T);
		}
		
		public static T GetComponentInTransformOrChildren<T>(Transform transformToCheck)
			where T : MonoBehaviour
		{
			if(transformToCheck == null)
			{
				return default(T);
			}
			
			T component = transformToCheck.GetComponent<T>();
			if(component == null)
			{
				component = transformToCheck.GetComponentInChildren<T>();
			}
			
			return component;
		}
		
		public static string GetFullHierachyName(Transform forObject)
		{
			if(forObject == null)
			{
				return string.Empty;
			}
			
			Transform next = forObject.parent;
			string fullHierarchyName = forObject.name;
			while(next != null)
			{
				// Names are prepended while climbing, so a child C under B under root A yields
				// A/B/C.
				fullHierarchyName = next.name + "/" + fullHierarchyName;
				next = next.parent;
			}
			
			return fullHierarchyName;
		}

		public static void LerpTransform(Transform toUpdate, Transform a, Transform b, float t, bool matchScale = false)
		{	
			// If either endpoint is null, the call does nothing. Unity's Lerp clamps t to 0..1, so
			// t 0.5 places the target halfway. Position and rotation are blended in world space,
			// while scale is blended as local scale.
			if(a != null && b != null)
			{
				Vector3 pos = Vector3.Lerp(a.position, b.position, t);
				Quaternion rot = Quaternion.Lerp(a.rotation, b.rotation, t);
				
				if(matchScale)
				{
					Vector3 scale = Vector3.Lerp(a.localScale, b.localScale, t);
					UpdateTransform(toUpdate, pos, rot, scale);
				}
				else
				{
					UpdateTransform(toUpdate, pos, rot);
				}
			}
		}
		
		public static void MatchTransform(Transform toUpdate, Transform toMatch, bool matchScale = false)
		{
			if(toMatch != null)
			{
				if(matchScale)
				{
					UpdateTransform(toUpdate, toMatch.position, toMatch.rotation, toMatch.localScale);
				}
				else
				{
					UpdateTransform(toUpdate, toMatch.position, toMatch.rotation);
				}
				
			}
		}
		
		public static void UpdateTransform(Transform toUpdate, Vector3 newPos, Quaternion newRot)
		{
			if(toUpdate != null)
			{
				toUpdate.position = newPos;
				toUpdate.rotation = newRot;
			}
		}
		
		public static void UpdateTransform(Transform toUpdate, Vector3 newPos, Quaternion newRot, Vector3 newScale)
		{
			if(toUpdate != null)
			{
				toUpdate.position = newPos;
				toUpdate.rotation = newRot;
				toUpdate.localScale = newScale;
			}
		}
		#endregion
	}
}
