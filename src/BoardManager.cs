/*
 * Builds a checkers board from two tile prefabs, centred under this object, and keeps a grid of
 * CheckersTile components indexed by column and row for lookups and highlighting. SetupBoard must
 * run before the lookup methods, which index the grid with no bounds or null checks; only
 * DeselectAllTiles copes with a board that has not been built.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour {

	public GameObject boardModel;
	// x offset for board
	public float boardXOffset;
	// y offset for board
	public float boardYOffset;
	private CheckersTile[,] boardLocations;
	public GameObject boardTile_black;
	public GameObject boardTile_white;
	public int board_width;
	public int board_height;
	
	// size of tile
	public float tile_spacing;
	// Scale of board
	public float boardScaling = 95;
	
	public void SetupBoard(int _board_width, int _board_height)
	{
		board_width = _board_width;
		board_height = _board_height;
		
		int longestSide = board_width;
		if(longestSide < board_height) longestSide = board_height;
		// The longest side spans boardScaling × 100 units. With the default 95 on an 8×8 board,
		// the spacing is 9500 / 8 = 1187.5.
		tile_spacing = boardScaling * 100 / longestSide;
		
		boardModel.transform.localScale = new Vector3(boardScaling, boardScaling, boardScaling);
		boardLocations = new CheckersTile[board_width,board_height];

		// The offset is half the board minus half a tile, so tile centres sit evenly around the
		// origin. For example, 8 columns at spacing 10 give 40 − 5 = 35, so columns run from −35
		// to 35.
		boardXOffset = board_width * 0.5f * tile_spacing - tile_spacing * 0.5f;
		boardYOffset = board_height * 0.5f * tile_spacing - tile_spacing * 0.5f;
		
		bool blackPiece = true;

		for(int x = 0; x < board_width; x++)
		{
			for(int y = 0; y < board_height; y++)
			{
				CheckersTile tile = addBoardPiece(blackPiece, x, y);
				blackPiece = !blackPiece;
				
				boardLocations[x,y] = tile;
			}
			// The colour flips after every tile and once more at the end of each column. With an
			// even height, each column therefore starts on the opposite colour, for example (0,0)
			// black and (1,0) white.
			blackPiece = !blackPiece;
		}
	}
	
	public CheckersTile GetTileAtLocation(int _x, int _y)
	{
		CheckersTile _tile = boardLocations[_x,_y];
		Debug.Log("_tile.isBlackTile:" + _tile.isBlackTile);
		return _tile;
	}
	
	
	private CheckersTile addBoardPiece(bool _blackPeice, int _x, int _y)
	{	
		GameObject tileObject;
		
		if(_blackPeice)
		{
			tileObject = (GameObject)Instantiate(boardTile_black);
		}
		else
		{
			tileObject = (GameObject)Instantiate(boardTile_white);
		}
		
		CheckersTile _tile = tileObject.GetComponent<CheckersTile>();
		
		
	    // Grid y maps to the z axis. With spacing 10 and offsets 35, tile (0,0) lands at x −35, z
	    // −35.
	    Vector3 pos = new Vector3( _x, 0, _y );
        pos *= tile_spacing;
        pos.x -= boardXOffset;
        pos.z -= boardYOffset;

		_tile.Setup(_x, _y, pos, tile_spacing, _blackPeice);
		
		
		// Make child of Board Model //
		tileObject.transform.parent = this.gameObject.transform;
		
		return _tile;
	}

	public void DeselectAllTiles()
    {
        if(boardLocations != null)
        {
		    for(int x = 0; x < board_width; x++)
		    {
			    for(int y = 0; y < board_height; y++)
			    {
				    CheckersTile tile = boardLocations[x,y];
				    if(tile != null)
				        tile.Deactivate( );
			    }
		    }
		}
    }
    
    
    public CheckersTile HighlightTileForMoving(int _x, int _y)
    {
    	Debug.Log("highlight:" + _x + " / " + _y);
    	CheckersTile tileToHighlight = boardLocations[_x,_y];
    	tileToHighlight.ShowAsAvailableMove( );
    	return tileToHighlight;
    }

	public bool IsTileBlack(int _x, int _y)
    {
    	CheckersTile tileToTest = boardLocations[_x,_y];
    	return tileToTest.isBlackTile;
    }
}
