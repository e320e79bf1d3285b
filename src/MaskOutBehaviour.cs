/*
 * When QCAR is enabled, Start puts maskMaterial into every material slot of this object's
 * renderer; otherwise the materials are left as they are.
 */
using UnityEngine;


/// <summary>
/// Applies a mask out material to the target. This material will clear the 
/// video background of the Renderer attached to the target.
/// </summary>
public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region UNITY_MONOBEHAVIOUR_METHODS
    
    void Start()
    {
        if (!QCARRuntimeUtilities.IsQCAREnabled())
        {
            return;
        }

        int numMaterials = renderer.materials.Length;
        if (numMaterials == 1)
        {
            renderer.sharedMaterial = maskMaterial;
        }
        else
        {
            // The array has one entry per slot, so a renderer with 3 materials gets [mask, mask,
            // mask] and every submesh is masked.
            Material[] materials = new Material[numMaterials];
            for (int i = 0; i < numMaterials; ++i)
                materials[i] = maskMaterial;

            renderer.sharedMaterials = materials;
        }
    }

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
