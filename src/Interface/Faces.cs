/*
 * Holds a cube's six face transforms and applies operations to them as a group: layer changes,
 * removing or hiding content panels through the GameObject extensions, colour and texture changes,
 * and finding the leftmost face. There are two ways to colour the faces. The color property edits
 * each renderer's own material, while sharedColor, sharedTexture and SharedMaterial place one
 * material on all six faces so a single edit shows on every one. SharedMaterial is read lazily
 * from Top's renderer, so Top must be set before it is used. Several methods treat Top.parent as
 * the cube body that gives the centre and orientation.
 */
using UnityEngine;
using System;

namespace Interface
{
	public class Faces
	{
		public Transform Top, Bottom, Front, Back, Left, Right;
		
		public Faces( Transform top, Transform bottom, Transform front, Transform back, Transform left, Transform right )
		{
			Top = top;
			Bottom = bottom;
			Front = front;
			Back = back;
			Left = left;
			Right = right;
		}

		private Material sharedMaterial;
		public Material SharedMaterial
		{
			get
			{
				// The first read caches Top's shared material. The setter replaces the cache and
				// pushes the new material to all six faces.
				if( sharedMaterial == null )
				{
					sharedMaterial = Top.renderer.sharedMaterial;
				}

				return sharedMaterial;
			}

			set
			{
				sharedMaterial = value;
				AttachSharedMaterial();
			}
		}

		/// <summary>
		/// This method skips null faces; most other members assume all six are set. The LayerMask
		/// converts implicitly to its int value, and that value becomes each face's layer.
		/// </summary>
		public void SetAllLayers( LayerMask toLayerMask )
		{
			if( Top != null )
				Top.gameObject.layer = toLayerMask;

			if( Bottom != null ) 
				Bottom.gameObject.layer = toLayerMask;

			if( Front != null ) 
				Front.gameObject.layer = toLayerMask;

			if( Back != null ) 
				Back.gameObject.layer = toLayerMask;

			if( Left != null )
				Left.gameObject.layer = toLayerMask;

			if( Right != null ) 
				Right.gameObject.layer = toLayerMask;
		}

		public void DestroyAllContent()
		{
			Top.gameObject.DestroyContent();
			Bottom.gameObject.DestroyContent();
			Back.gameObject.DestroyContent();
			Front.gameObject.DestroyContent();
			Left.gameObject.DestroyContent();
			Right.gameObject.DestroyContent();
		}

		public void DestroyAllContentExceptFrontFacing()
		{
			// A side face keeps its content only while the cube's forward vector is within about
			// 26 degrees of that face's world direction (dot product at least 0.9). For example,
			// if the cube faces straight forward, the dots are 1 for forward, -1 for back and 0
			// for left and right, so only Front survives. Top and Bottom are always reset.
			if( Vector3.Dot( Top.parent.forward, Vector3.forward ) < 0.9f )
				reset( Front );

			if( Vector3.Dot( Top.parent.forward, Vector3.back ) < 0.9f )
				reset( Back );

			if( Vector3.Dot( Top.parent.forward, Vector3.left ) < 0.9f )
				reset( Left );

			if( Vector3.Dot( Top.parent.forward, Vector3.right ) < 0.9f )
				reset( Right );
			
			reset(Top);
			reset(Bottom);
		}

		/// <summary>
		/// Besides removing the panel, this puts the shared material back on the face, undoing any
		/// per-face material.
		/// </summary>
		private void reset( Transform t )
		{
			t.gameObject.DestroyContent();
			t.renderer.sharedMaterial = SharedMaterial;
		}

		public void HideContent( bool hide )
		{
			Top.gameObject.HideChildren( hide );
			Bottom.gameObject.HideChildren( hide );
			Back.gameObject.HideChildren( hide );
			Front.gameObject.HideChildren( hide );
			Left.gameObject.HideChildren( hide );
			Right.gameObject.HideChildren( hide );
		}
		
		/// <summary>
		/// Returns the face whose world x is furthest below the cube centre's x. Starting from 0
		/// means the result is null if no face lies left of centre. Because the comparison is
		/// strict, a tie keeps the face checked earlier. For example, with the centre at x=0 and
		/// Left at x=-0.5 and no face further left, Left is returned.
		/// </summary>
		public GameObject GetFaceToLeft()
		{
			float maxValue = 0.0f;
			GameObject answer = null;
			
			if((Top.parent.position.x - Top.position.x) > maxValue){
				maxValue = Top.parent.position.x - Top.position.x;
				answer = Top.gameObject;
			}
			
			if((Top.parent.position.x - Bottom.position.x) > maxValue){
				maxValue = Top.parent.position.x - Bottom.position.x;
				answer = Bottom.gameObject;
			}
			
			if((Top.parent.position.x - Left.position.x) > maxValue){
				maxValue = Top.parent.position.x - Left.position.x;
				answer = Left.gameObject;
			}
			
			if((Top.parent.position.x - Right.position.x) > maxValue){
				maxValue = Top.parent.position.x - Right.position.x;
				answer = Right.gameObject;
			}
			
			if((Top.parent.position.x - Front.position.x) > maxValue){
				maxValue = Top.parent.position.x - Front.position.x;
				answer = Front.gameObject;
			}
			
			if((Top.parent.position.x - Back.position.x) > maxValue){
				maxValue = Top.parent.position.x - Back.position.x;
				answer = Back.gameObject;
			}
			
			return answer;
		}

		public Color color
		{
			set
			{
				// In Unity, renderer.material gives each face its own material instance, so this
				// colours each face separately. It also clears every face's main texture.
				var m = Top.renderer.material;
				var c = value;
				Right.renderer.material.color = c;
				Left.renderer.material.color = c;
				Back.renderer.material.color = c;
				Front.renderer.material.color = c;
				Bottom.renderer.material.color = c;
				m.color = c;

				Texture t = null;
				Right.renderer.material.mainTexture = t;
				Left.renderer.material.mainTexture = t;
				Back.renderer.material.mainTexture = t;
				Front.renderer.material.mainTexture = t;
				Bottom.renderer.material.mainTexture = t;
				m.mainTexture = t;
			}

			get
			{
				return Top.renderer.material.color;
			}
		}

		public Color sharedColor
		{
			set
			{
				var m = SharedMaterial;
				// The shared material is renamed with the time and a random number, assigned to
				// all six faces, and then coloured once through Top. That one change appears on
				// every face because they all use the same material.
				m.name = "SharedMat|" + Time.realtimeSinceStartup + "|" + UnityEngine.Random.Range( 0, 100 );
				Top.renderer.sharedMaterial = m;
				Bottom.renderer.sharedMaterial = m;
				Front.renderer.sharedMaterial = m;
				Back.renderer.sharedMaterial = m;
				Left.renderer.sharedMaterial = m;
				Right.renderer.sharedMaterial = m;

				Top.renderer.sharedMaterial.color = value;
			}

			get
			{
				return SharedMaterial.color;
			}
		}

		public Texture sharedTexture
		{
			set
			{
				// Follows the same steps as sharedColor, but sets the main texture of the single
				// shared material.
				var m = SharedMaterial;
				m.name = "SharedMat|" + Time.realtimeSinceStartup + "|" + UnityEngine.Random.Range( 0, 100 );
				Top.renderer.sharedMaterial = m;
				Bottom.renderer.sharedMaterial = m;
				Front.renderer.sharedMaterial = m;
				Back.renderer.sharedMaterial = m;
				Left.renderer.sharedMaterial = m;
				Right.renderer.sharedMaterial = m;

				Top.renderer.sharedMaterial.mainTexture = value;
			}

			get
			{
				return SharedMaterial.mainTexture;
			}
		}

		/// <summary>
		/// Uses the field rather than the property, so the exact value passed to the setter is
		/// assigned, even if it is null.
		/// </summary>
		private void AttachSharedMaterial()
		{
			Top.renderer.sharedMaterial = sharedMaterial;
			Bottom.renderer.sharedMaterial = sharedMaterial;
			Front.renderer.sharedMaterial = sharedMaterial;
			Back.renderer.sharedMaterial = sharedMaterial;
			Left.renderer.sharedMaterial = sharedMaterial;
			Right.renderer.sharedMaterial = sharedMaterial;
		}
	}

}
