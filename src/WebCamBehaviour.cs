using UnityEngine;


/// <summary>
/// This Behaviour loads the default camera Impl from the factory.
/// </summary>
[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{
}
