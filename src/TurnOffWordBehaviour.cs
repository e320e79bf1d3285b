/*
 * When QCAR is enabled, Awake destroys this object's MeshRenderer and, if present, a direct child
 * named Text; otherwise nothing changes.
 */
using UnityEngine;


public class TurnOffWordBehaviour : MonoBehaviour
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

        Transform child = transform.FindChild("Text");
        if (child != null)
        {
            Destroy(child.gameObject);
        }
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
