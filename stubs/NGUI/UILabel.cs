// Stand-in for NGUI's UILabel (a Unity asset): a text label; the player's scene view shows its text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
