// Stand-in for the TUIO library's input behaviours (a Unity asset): the touch-table device is not
// rebuilt. TuioInput's touches are the player's touch commands; MouseInput's is the mouse as one touch.
using UnityEngine;

public class TuioInput : MonoBehaviour
{
	public static Touch[] touches { get { return Input.DeviceTouches; } }
}

public class MouseInput : MonoBehaviour
{
	public static Touch[] touches { get { return Input.MouseTouches; } }
}
