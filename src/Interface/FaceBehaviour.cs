/*
 * Bundles the six face transforms set in the inspector into a Faces value, ordered top, bottom,
 * front, back, left, right.
 */
using UnityEngine;

namespace Interface
{
	public class FaceBehaviour : MonoBehaviour
	{	
		public Transform TopFace;
		public Transform BottomFace;
		public Transform FrontFace;
		public Transform BackFace;
		public Transform LeftFace;
		public Transform RightFace;
		
		public Faces GetFaces()
		{
			return new Faces(TopFace, BottomFace, FrontFace, BackFace, LeftFace, RightFace);
		}
	}

}
