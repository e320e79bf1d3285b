using UnityEngine;


/// <summary>
/// This Behaviour is a placeholder and provider for the rendering camera
/// to be used during Background rendering. 
/// </summary>
public class BGRenderingBehaviour : BGRenderingAbstractBehaviour
{
}
