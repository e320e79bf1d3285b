using UnityEngine;


/// <summary>
/// This class implements the Virtual extension.
/// </summary>
public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{
}
