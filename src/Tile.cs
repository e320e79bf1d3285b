/*
 * Holds one board cell's state and visuals: playerIdAssigned (-99 free, 1 X, 2 O) plus child
 * objects for the X and O pieces, the solved markers and two highlight overlays, all of which the
 * controller switches with SetActive.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	
	public int tileID;
	public int playerIdAssigned;
	
	public GameObject OsolvedMarker;
	public GameObject XsolvedMarker;
	
	public GameObject oObject;
	public GameObject xObject;
	
	public GameObject _highLighter;
	public GameObject _invalidHighLighter;
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Resets a tile to free by hiding its pieces and solved markers, clearing its highlights and
	/// storing -99, the value the controller treats as unclaimed.
	/// </summary>
	public void init (int _tileID)
	{
		tileID = _tileID;
		hideMarks ();
		playerIdAssigned = -99;
		unHighLight ();
	}
	
	public void markAsSolved (int playerID)
	{
		if (playerID == 1)
		{
			XsolvedMarker.SetActive (true);
		}
		else
		{
			OsolvedMarker.SetActive (true);
		}
	}
	
	/// <summary>
	/// Any number other than 2 shows the X piece, but the stored id is always the number passed in.
	/// </summary>
	public void markasPlayer (int playerNumber)
	{
		if (playerNumber == 2)
		{
			oObject.SetActive (true);
			
		}
		else
		{
			xObject.SetActive (true);
			
		}
		
		playerIdAssigned = playerNumber;
	}
	
	public void hideMarks ()
	{
		oObject.SetActive (false);
		xObject.SetActive (false);
		
		OsolvedMarker.SetActive (false);
		XsolvedMarker.SetActive (false);
	}
	
	public void unHighLight ()
	{
		_highLighter.SetActive (false);
		_invalidHighLighter.SetActive (false);
	}
	
	public void highlight ()
	{
		_highLighter.SetActive (true);
		_invalidHighLighter.SetActive (false);
	}
	
	public void invalidHighlight ()
	{
		_invalidHighLighter.SetActive (true);
	}
}
