/*
 * Background camera layer component; it inherits everything and requires a Camera on its object.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{
}
