/*
 * Picks checkers tiles by gaze. Manage is called each frame by another script: it casts a ray
 * through the centre of the main camera's view, moves the cursor object to the hit point, and
 * moves the highlight from the previous tile to the new one. currentSelectedTile holds the tile
 * being looked at, or null on a miss. ClearSelection and HideCursor let callers reset this state.
 */
using UnityEngine;

public class CheckersCameraController : MonoBehaviour
{
	public GameObject		_cursorObject;
	public CheckersTile	 currentSelectedTile;

	// Reference to last object that under the cursor
	private GameObject	  lastSelectedObject;

	// Final position of cursor object when not looking at a tile
	private Vector3 hiddenCursor = new Vector3( 0.0f, -50.0f, 0.0f );

	// Called each frame to seek for a tile object to select
	public void Manage ()
	{
		// Only do the following if we are looking at a tile
		Ray gazeRay = Camera.mainCamera.ViewportPointToRay( new Vector3(0.5f, 0.5f, 0) );
		RaycastHit hitInfo;
		if(Physics.Raycast(gazeRay, out hitInfo))
		{
			// Show the cursor
			_cursorObject.SetActive( true );
			
			// Position the cursor at that location
			_cursorObject.transform.position = hitInfo.point;
			
			// The highlight changes only when a different object is hit, or the same one again after
			// a miss, so looking at the same tile over several frames does not highlight it again.
			// Every hit collider is expected to carry a CheckersTile.
			if (lastSelectedObject != hitInfo.collider.gameObject || currentSelectedTile == null)
			{
				if(lastSelectedObject != null)
				{
					CheckersTile lastTile = lastSelectedObject.GetComponent<CheckersTile>();
					lastTile.UnHighlight();
				}
				
				// Update last object
				lastSelectedObject = hitInfo.collider.gameObject;
				
				// Set new selected tile
				currentSelectedTile = lastSelectedObject.GetComponent<CheckersTile>();
				// Highlight the new tile
				currentSelectedTile.Highlight();
			}
		}
		else
		{
			// On a miss, the previous tile keeps its highlight and lastSelectedObject is left
			// unchanged.
			currentSelectedTile = null;
			// Hide cursor if we aren't looking at anything
			_cursorObject.SetActive( false );
		}
	}
	
	public void ClearSelection()
	{
		if(lastSelectedObject != null)
		{
			CheckersTile lastTile = lastSelectedObject.GetComponent<CheckersTile>();
			lastTile.UnHighlight();
			lastSelectedObject = null;
		}
		
		if(currentSelectedTile != null)
		{
			currentSelectedTile.UnHighlight();
			currentSelectedTile = null;		
		}
		
	}
	
	public void HideCursor()
	{
		// Moves the cursor out of view to (0, −50, 0) instead of deactivating it; the next hit in
		// Manage moves it back.
		_cursorObject.transform.position = hiddenCursor;
	}
}
