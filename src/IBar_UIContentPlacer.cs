/*
 * Once, at Start, scales and moves AnchorGameObject so that its rendered bounds fill a rectangle.
 * PlacementAlignment computes that rectangle from the UI camera's pixel rect. The bounds-drawing
 * helpers only emit debug lines and are not called by PlaceContent.
 */
using UnityEngine;


using DI_GUI;

public class IBar_UIContentPlacer : MonoBehaviour {
	private void DrawBounds(Bounds toDraw, Color color, float length = 0) {
		Vector3 center = toDraw.center;
		Vector3 extents = toDraw.extents;
		Debug.Log("DrawBounds: " + center + " " + extents);

		Draw3Lines(center, extents, color, length);
		Draw3Lines(center, -extents, color, length);

		extents.x = -extents.x;
		Draw3Lines(center, extents, color, length);
		Draw3Lines(center, -extents, color, length);

		extents.y = -extents.y;
		Draw3Lines(center, extents, color, length);
		Draw3Lines(center, -extents, color, length);
	}

	/// <summary>
	/// Draws the three box edges that meet at the corner fromPoint + extents, each running to the
	/// corner with one axis negated.
	/// </summary>
	private void Draw3Lines(Vector3 fromPoint, Vector3 extents, Color color, float length = 0) {
		Vector3 first = new Vector3(extents.x, extents.y, extents.z);
		Vector3 second = new Vector3(-extents.x, extents.y, extents.z);
		Vector3 third = new Vector3(extents.x, -extents.y, extents.z);
		Vector3 fourth = new Vector3(extents.x, extents.y, -extents.z);

		Debug.DrawLine(fromPoint + first, fromPoint + second, color, length);
		Debug.DrawLine(fromPoint + first, fromPoint + third, color, length);
		Debug.DrawLine(fromPoint + first, fromPoint + fourth, color, length);
	}

	//////////
	//Serialisable.
	public Camera UICam;
	public Alignment PlacementAlignment;

	public GameObject AnchorGameObject;

	//////////
	//Local.

	#region Unity Functions
	void Start() {
		PlaceContent();
	}

	void Update() {
	}
	#endregion

	private void PlaceContent() {
		if (AnchorGameObject == null) {
			return;
		}

		if (UICam == null) {
			return;
		}

		//Anchor (position) is greatly important. Will handle twisted rotations.
		Vector3 anchorCenter = AnchorGameObject.transform.position;

		// Starting from a zero-size box at the anchor keeps the anchor point inside the combined
		// bounds of the child renderers.
		Bounds expandBounds = new Bounds(anchorCenter, Vector3.zero);
		foreach (Renderer renderer in AnchorGameObject.GetComponentsInChildren<Renderer>()) {
			if (renderer != null) {
				expandBounds.Encapsulate(renderer.bounds);
			}
		}

		//Get the original bounds width/height
		Vector2 pixelDimensions = expandBounds.extents;
		// Extents are half the box size.
		PlacementAlignment.Dimensions = pixelDimensions;

		//Expand about the anchor point.

		//HOWEVER update the values to world screen fitted.
		Rect displayRect = PlacementAlignment.GetCalculatedRect(UICam.pixelRect);

		Vector3 worldBoundsQueryOne = new Vector3(0, expandBounds.extents.y, 0);
		Vector3 awayScreenSpaceOne = UICam.WorldToScreenPoint(anchorCenter + worldBoundsQueryOne);
		Vector3 awayScreenSpaceTwo = UICam.WorldToScreenPoint(anchorCenter - worldBoundsQueryOne);

		// The measured span is the on-screen height of the bounds' vertical extent projected
		// around the anchor.
		float extentsScreenSpace = Mathf.Abs(awayScreenSpaceOne.y - awayScreenSpaceTwo.y);
		float desiredScreenSpace = Mathf.Abs(displayRect.height);

		// This factor fits the height: a 200 px projected span placed in a 100 px rect gives 0.5.
		float percentageToChange = (desiredScreenSpace / extentsScreenSpace);

		Vector3 worldScreenPoint = new Vector3(displayRect.center.x, displayRect.center.y,
			Vector3.Distance(UICam.transform.position, anchorCenter));
		// Depth is the distance from camera to anchor. Y is flipped against the pixel rect height
		// because ScreenToWorldPoint counts y from the bottom.
		worldScreenPoint.y = UICam.pixelRect.height - worldScreenPoint.y;

		Vector3 screenPointInWorld = UICam.ScreenToWorldPoint(worldScreenPoint);

		Vector3 desiredScale = AnchorGameObject.transform.localScale * percentageToChange;

		AnchorGameObject.transform.localScale = desiredScale;
		AnchorGameObject.transform.position = screenPointInWorld;
	}
}
