/*
 * Holds one board square's grid coordinates, colour and highlight state. Setup places and scales
 * the square and then clears both highlights. canBeMovedTo is set along with the available-move
 * highlight, and the controller checks it before moving a piece onto the tile.
 */
using UnityEngine;

public class CheckersTile : MonoBehaviour {

	private Transform _transform;
	
	public GameObject AvailableMoveHighlight;
	public GameObject SelectedHighlight; 

	/// <summary>
	/// Keeps the local position given to Setup and is only written there.
	/// </summary>
	private Vector3 pos;

	public int xPos = 0;
	public int yPos = 0;
	public bool isBlackTile = false;
	public bool canBeMovedTo = false;

	public void Setup(int _x, int _y, Vector3 _pos, float tile_width, bool _isBlackTile ) 
	{
		isBlackTile = _isBlackTile;
		
		_transform = gameObject.transform;
		xPos = _x;
		yPos = _y;

		pos = _transform.localPosition = _pos;
		// The tile is scaled evenly on all three axes by tile_width.
		_transform.localScale = new Vector3( tile_width, tile_width, tile_width );

		Deactivate();
	}

	public void Deactivate()
	{
		AvailableMoveHighlight.SetActive ( false );
		SelectedHighlight.SetActive ( false );		
		// Clearing the flag along with the highlight means a hidden marker does not leave the tile
		// as a move target.
		canBeMovedTo = false; 
	}

	public void Highlight()
	{
		SelectedHighlight.SetActive ( true );
	}

	public void ShowAsAvailableMove()
	{
		AvailableMoveHighlight.SetActive ( true );
		canBeMovedTo = true; 
	}

	public void UnHighlight()
	{
		SelectedHighlight.SetActive ( false );
	}


	
	
}
