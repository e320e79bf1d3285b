/*
 * Concrete multi target component created by AddMultiTargetBehaviour; all of its behaviour is
 * inherited.
 */
using UnityEngine;


public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{
}
