/*
 * Concrete cylinder target component; all of its behaviour is inherited from
 * CylinderTargetAbstractBehaviour.
 */
using UnityEngine;


public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
