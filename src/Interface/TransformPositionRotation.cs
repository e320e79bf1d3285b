/*
 * Pairs a transform with a world position, rotation and local scale so they can be used later as a
 * saved or target pose. The first constructor copies the transform's current values. The other two
 * take a given position, plus either a given rotation or identity. All three copy the transform's
 * current local scale.
 */
using UnityEngine;

namespace Interface
{
	public class TransformPositionRotation
	 {
		public Transform transform;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;

		public TransformPositionRotation( Transform transform )
		 {
			this.transform = transform;
			// Vector3 and Quaternion are structs, so these are copies that do not follow later
			// moves of the transform.
			this.position = transform.position;
			this.rotation = transform.rotation;
			this.scale = transform.localScale;
		}
	
		public TransformPositionRotation( Transform transform , Vector3 position , Quaternion rotation )
		 {
			this.transform = transform;
			this.position = position;
			this.rotation = rotation;
			this.scale = transform.localScale;
		}
		
		public TransformPositionRotation( Transform transform , Vector3 position )
		 {
			this.transform = transform;
			this.position = position;
			this.rotation = Quaternion.identity;
			this.scale = transform.localScale;
		}
	}
}
