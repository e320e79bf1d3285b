/*
 * Extension methods that manage a content panel on a cube face. SetContent finds the child named
 * InterfaceAttributes.ContentPanelName, creating it from the ContentPanel prefab if it is missing,
 * then fills its "Text" label and its "Image" renderer. DestroyContent removes that same child, so
 * both methods depend on the shared name. HideChildren toggles every direct child. Faces reads the
 * face set from a FaceBehaviour component.
 */
using UnityEngine;

namespace Interface
{
	public static class CubeExtensions
	{
		public static Faces Faces(this GameObject gameObject)
		{
			var fb = gameObject.GetComponent<FaceBehaviour>();
			// Unity's bool conversion of a component makes this return null when the object has no
			// FaceBehaviour.
			return fb ? fb.GetFaces() : null;
		}

		public static void HideChildren( this GameObject gameObject, bool hide )
		{
			foreach( Transform t in gameObject.transform )
				t.gameObject.SetActive( !hide );
		}

		public static void SetContent( this GameObject gameObject, string text, Texture2D texture, bool brightText = false )
		{
			// Get the content panel
			Transform cpTrans = gameObject.transform.FindChild( InterfaceAttributes.ContentPanelName );
			GameObject cpGO;

			// If doesn't exist, create an instance of the prefab
			if( cpTrans == null )
			{
				// The new panel starts at the face's world pose and is then parented to it.
				// Resetting localScale after parenting makes the panel take on the face's scale.
				cpGO = Object.Instantiate( ResourceManager.Resources.Prefabs.ContentPanel.Load(), gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
				cpGO.name = InterfaceAttributes.ContentPanelName;
				cpGO.transform.parent = gameObject.transform;
				cpGO.transform.localScale = Vector3.one;
			}
			else
			{
				cpGO = cpTrans.gameObject;
			}

			// Set the text
			Transform textTrans = cpGO.transform.FindChild( "Text" );
			// The panel must have a "Text" child with a UILabel, or this line throws.
			UILabel label = textTrans.gameObject.GetComponent<UILabel>();
			label.text = text;

			// Set the icon
			Transform iconTrans = cpGO.transform.FindChild( "Image" );
			if( iconTrans != null )
			{
				Renderer iconRend = iconTrans.renderer;
				if( iconRend != null )
				{
					// A null texture is still assigned, but the renderer is disabled so no empty
					// icon is drawn.
					if( texture != null )
					{
						iconRend.material.mainTexture = texture;
						iconRend.enabled = true;
					}
					else
					{
						iconRend.material.mainTexture = texture;
						iconRend.enabled = false;
					}
				}
			}
		}

		public static void DestroyContent( this GameObject gameObject )
		{
			Transform t = gameObject.transform.FindChild( InterfaceAttributes.ContentPanelName );

			if( t != null )
				Object.Destroy( t.gameObject );
		}
	}
}
