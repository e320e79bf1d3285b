/*
 * Drives one board piece. Setup places it, hides its model and picks a random start time, and
 * Update then shows the model and plays the intro animation once that time passes. Highlight,
 * select and deselect switch two indicator objects and the canBeMoved flag, and Deselect runs
 * first in each, so only one indicator shows at a time. MoveToPosition records the new grid square
 * at once, and Update slides the transform there over later frames. When a piece is taken, a burst
 * for its player appears in its place and the piece is destroyed.
 */
using System;
using UnityEngine;

public class PlayerPiece : MonoBehaviour {
	public GameObject checkerPiece;
	private float intialAnimationStart;
	private bool initalAnimationStarted = false;
	public GameObject player1Death;
	public GameObject player2Death;
	public Animation _animation;
	public bool leftIsJumpMove;
	public bool rightIsJumpMove;

	public int xPos;
	public int yPos;
	public int playerNumber;
	public Vector3 pos;
	private Vector3 moveToLocation;
	private Transform _transform;
	private bool quedForDeath;
	public GameObject highlightObject;
	public GameObject selectedObject;

	public int moveDirection;
    public bool isMoving;
    public bool isAlive = true;
    public bool canMoveRight;
    public bool canMoveLeft;
    public bool canBeMoved;

	public CheckersTile leftMoveTile;
	public CheckersTile rightMoveTile;

	
	/// <summary>
	/// The intro runs at most once, because initalAnimationStarted stops it from replaying every
	/// frame.
	/// </summary>
	void Update () {

		if (!initalAnimationStarted) {
			if (Time.time > intialAnimationStart) {
				checkerPiece.SetActive(true);
				_animation.Play();
				initalAnimationStarted = true;
			}
		}

		if (isMoving) {
			// MoveTowards moves at most 2 units per frame, not scaled by time. A target 5 units
			// away goes 5 → 3 → 1 → 0, so it is reached on the third frame, and the 0.1 check then
			// ends the move.
			_transform.localPosition = Vector3.MoveTowards(_transform.localPosition, moveToLocation, 2);
			float moveDistance = Vector3.Distance(transform.localPosition, moveToLocation);

			if (Mathf.Abs(moveDistance) < 0.1f) {
				isMoving = false;
			}
		}
	}

	/// <summary>
	/// Only Setup assigns _transform, which the slide in Update and the taking methods use, so
	/// Setup must run before them.
	/// </summary>
	public void Setup(Vector3 _pos, int _x, int _y, int _playerNumber, int _moveDirection) {

		Deselect();


		_transform = gameObject.transform;
		pos = _transform.localPosition = _pos;

		xPos = _x;
		yPos = _y;
		playerNumber = _playerNumber;
		moveDirection = _moveDirection;

		
		// Each piece waits a random 0.5–1.6 seconds, so the pieces appear at different times.
		intialAnimationStart = Time.time + UnityEngine.Random.Range(0.5f, 1.6f);
		checkerPiece.SetActive(false);
	}


	public void Select(){
		Deselect();
		selectedObject.SetActive(true);
	}

	/// <summary>
	/// The grid coordinates change right away, while the visible position catches up over the
	/// following frames.
	/// </summary>
	public void MoveToPosition(int _newX, int _newY, Vector3 _moveToPosition){
		isMoving = true;
		moveToLocation = _moveToPosition;

		xPos = _newX;
		yPos = _newY;
	}

	public void AnimateIn() {
		Debug.Log ("animate the piece in");
	}

	public void RemovePieceAfterGameOver() {
		GameObject deathObj;
		if(playerNumber == 1){
			deathObj = (GameObject)Instantiate(player1Death);
		} else {
			deathObj = (GameObject)Instantiate(player2Death);
		}

		// Copying the parent, scale and world position makes the burst appear where the piece
		// stood, at its size.
		deathObj.transform.parent = _transform.parent;
		deathObj.transform.localScale = gameObject.transform.localScale;
		deathObj.transform.position = _transform.position;
		Destroy (gameObject);
	}

	public void PieceHasBeenTaken() {
		GameObject deathObj;

		if(playerNumber == 1){
			deathObj = (GameObject)Instantiate(player1Death);
		} else {
			deathObj = (GameObject)Instantiate(player2Death);
		}

		deathObj.transform.parent = _transform.parent;
		deathObj.transform.localScale = gameObject.transform.localScale;
		deathObj.transform.position = _transform.position;
		Destroy (gameObject);
	}

    public void HighlightAsAvailableForMove() {
		Deselect();
        highlightObject.SetActive(true);
        canBeMoved = true;
    }

    public void Deselect() {
        selectedObject.SetActive(false);
        highlightObject.SetActive(false);
        canBeMoved = false;
    }

    /// <summary>
    /// Clears both directions together, so no old target tile or jump flag is left behind.
    /// </summary>
    public void clearAvailableMoves() {
        canMoveLeft = false;
        canMoveRight = false;
        leftMoveTile = null;
        rightMoveTile = null;
        leftIsJumpMove = false;
        rightIsJumpMove = false;
    }
}
