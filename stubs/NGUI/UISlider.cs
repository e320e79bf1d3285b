// Stand-in for NGUI's UISlider (a Unity asset): only the type, as the scripts hold one in a field.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
