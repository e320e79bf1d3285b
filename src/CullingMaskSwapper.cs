/*
 * Draws a horizontal row of equal-width immediate-mode buttons inside a rectangle given as
 * fractions of the screen size. The first four buttons act on every direct child of the cube
 * manager's wall container: they enable or disable its movement component, start its idle, or stop
 * it. The fifth button restores the culling mask the camera had at Start. Each remaining button
 * assigns one entry of LayerMasksToCheck as the camera's culling mask. Start must have run before
 * the restore button holds a useful mask.
 */
using UnityEngine;
using Interface;

public class CullingMaskSwapper : MonoBehaviour
{
	public Camera CamToTest;
	public LayerMask[] LayerMasksToCheck;
	public Rect RelativeContainerRect = new Rect(0.25f,0.4f,0.5f,0.2f);

	public CubeBehaviour CubeManager;
	
	
	/// <summary>
	/// Mask captured at Start; it keeps its default value of zero if no camera was found then.
	/// </summary>
	private LayerMask origLayerMask;

	// Use this for initialization
	void Start ( )
	{
		// Falls back to the camera component on this same GameObject.
		if ( CamToTest == null ) CamToTest = camera;
		if ( CamToTest != null ) origLayerMask = CamToTest.cullingMask;
	}
	
	void OnGUI()
	{
		if ( CamToTest == null ) return;

		Rect layerMaskRect = new Rect (	RelativeContainerRect.x * Screen.width,
		                              	RelativeContainerRect.y * Screen.height,
		                            	RelativeContainerRect.width * Screen.width,
		                            	RelativeContainerRect.height * Screen.height );

		//hacky way to keep track of alternate controls that are not tied to certain layers
		int extraButtons = 5;


		// For example, three masks give 3 + 5 = 8 buttons, and indices 5 to 7 map to masks 0 to 2.
		int layerMasksCount = LayerMasksToCheck.Length + extraButtons;
		
		Rect layerMaskButtonRect = layerMaskRect;
		// Every button gets the same share. With the default rect on a 1000-pixel-wide screen the
		// row is 500 wide, so eight buttons are 62.5 pixels each.
		layerMaskButtonRect.width /= layerMasksCount;
		
		for ( int i = 0; i < layerMasksCount; ++i )
		{
			if(i==0)
			{
				// GUI.Button is evaluated before the null check, so the button is drawn even
				// without a cube manager. A click expects each child of the container to carry a
				// PausedLinearMovementAnimtionBehaviour.
				if(GUI.Button ( layerMaskButtonRect, "enabled\ntotrue" ) && CubeManager!=null)
				{
					foreach(Transform eachChild in CubeManager.WallCubeContainerGameObject.transform)
					{
						PausedLinearMovementAnimtionBehaviour pma = eachChild.GetComponent<PausedLinearMovementAnimtionBehaviour>();
						pma.enabled = true;
					}
				}
			}
			else if(i==1)
			{
				if(GUI.Button ( layerMaskButtonRect, "enabled\ntofalse" ) && CubeManager!=null)
				{
					foreach(Transform eachChild in CubeManager.WallCubeContainerGameObject.transform)
					{
						PausedLinearMovementAnimtionBehaviour pma = eachChild.GetComponent<PausedLinearMovementAnimtionBehaviour>();
						pma.enabled = false;
					}
				}
			}
			else if(i==2)
			{
				if(GUI.Button ( layerMaskButtonRect, "start\nidle" ) && CubeManager!=null)
				{
					foreach(Transform eachChild in CubeManager.WallCubeContainerGameObject.transform)
					{
						PausedLinearMovementAnimtionBehaviour pma = eachChild.GetComponent<PausedLinearMovementAnimtionBehaviour>();
						pma.StartIdle();
					}
				}
			}
			else if(i==3)
			{
				if(GUI.Button ( layerMaskButtonRect, "stop" ) && CubeManager!=null)
				{
					foreach(Transform eachChild in CubeManager.WallCubeContainerGameObject.transform)
					{
						PausedLinearMovementAnimtionBehaviour pma = eachChild.GetComponent<PausedLinearMovementAnimtionBehaviour>();
						pma.Stop();
					}
				}
			}
			else if(i==4)
			{
				if(GUI.Button ( layerMaskButtonRect, "ORIG\nCULLING" ))
				{
					CamToTest.cullingMask = origLayerMask;
				}
			}
			else if( GUI.Button ( layerMaskButtonRect, "culling " + (i-extraButtons) ) )
			{
				CamToTest.cullingMask = LayerMasksToCheck[ i-extraButtons ];
			}
			// Runs for every index, including the five fixed buttons, so the slots stay
			// contiguous.
			layerMaskButtonRect.x += layerMaskButtonRect.width;
		}
	}
}
