/*
 * When QCAR is enabled, Awake destroys this object's MeshRenderer and MeshFilter so its mesh is no
 * longer drawn; otherwise both are kept.
 */
using UnityEngine;


/// <summary>
/// Turns off a few unwanted default rendering components of QCAR.
/// </summary>
public class TurnOffBehaviour : TurnOffAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS
    
    void Awake()
    {
        if (!QCARRuntimeUtilities.IsQCAREnabled())
        {
            return;
        }

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        Destroy(meshRenderer);
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Destroy(meshFilter);
    }

    #endregion // UNITY_MONOBEHAVIOUR_METHODS

}
