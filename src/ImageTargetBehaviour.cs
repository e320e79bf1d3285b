/*
 * Concrete image target component, added by AddImageTargetBehaviour; it has no logic of its own.
 */
using UnityEngine;


public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
