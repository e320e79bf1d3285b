// Stand-in for the FingerGestures plug-in: what the older globe orbit (TECIBarGUI) takes from it. Gestures are
// recognised from the device's touches: two moving fingers raise OnPinchMove with the change of their distance;
// one finger sends OnTap, or OnDragBegin / OnDragged (the move) / OnDragEnd, to this component's GameObject.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
	public static event PinchMoveEventHandler OnPinchMove;

	/// <summary>A finger that moves less than this many pixels before it lifts taps; more, it drags.</summary>
	public float MoveTolerance = 5f;

	Vector2 start;
	bool dragging, pinched;
	float pinchDistance;

	void Update()
	{
		Touch[] touches = Input.DeviceTouches;
		if (touches.Length >= 2)
		{
			float distance = Vector2.Distance(touches[0].position, touches[1].position);
			if (pinched && distance != pinchDistance && OnPinchMove != null) OnPinchMove(touches[0].position, touches[1].position, distance - pinchDistance);
			pinched = true;
			pinchDistance = distance;
			dragging = false;
			return;
		}
		if (touches.Length == 0) { pinched = false; return; }
		Touch t = touches[0];
		if (t.phase == TouchPhase.Began) { start = t.position; dragging = false; return; }
		if (pinched) { if (t.phase == TouchPhase.Ended) pinched = false; return; }
		if (!dragging && Vector2.Distance(t.position, start) > MoveTolerance)
		{
			dragging = true;
			SendMessage("OnDragBegin", start, SendMessageOptions.DontRequireReceiver);
		}
		if (dragging && t.deltaPosition != Vector2.zero) SendMessage("OnDragged", t.deltaPosition, SendMessageOptions.DontRequireReceiver);
		if (t.phase == TouchPhase.Ended)
		{
			SendMessage(dragging ? "OnDragEnd" : "OnTap", t.position, SendMessageOptions.DontRequireReceiver);
			dragging = false;
		}
	}
}
