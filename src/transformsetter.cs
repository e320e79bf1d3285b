/*
 * Writes a fixed position, rotation and scale onto a target transform on Start, and on every frame
 * as well when updateConstantly is set. Each of the three is written only when its update flag is
 * on. setToIdentity replaces the stored values with zero position, no rotation and unit scale.
 */
using UnityEngine;

public class TransformSetter : MonoBehaviour
{
    public Transform transformToSet;
    public bool updatePosition = false;
    public bool updateRotation = false;
    public bool updateScale = false;

    public bool updateConstantly = false;
    public bool local = false;
    public bool setToIdentity = false;

    public Vector3 posToSet = Vector3.zero;
    public Vector3 rotToSet = Vector3.zero;
    /// <summary>
    /// The default scale is zero, which collapses the target when updateScale is on and
    /// setToIdentity is off.
    /// </summary>
    public Vector3 scaleToSet = Vector3.zero;

    void Start()
    {
        DoTheTransformSet();
    }

    void Update()
    {
        if( updateConstantly )
        {
            DoTheTransformSet();
        }
    }

    void DoTheTransformSet()
    {
        if( transformToSet == null )
        {
            return;
        }

        Vector3 tempPos = setToIdentity ? Vector3.zero : posToSet;
        // rotToSet holds Euler angles in degrees, so (0, 90, 0) turns the target a quarter turn
        // about the y axis.
        Quaternion tempRot = setToIdentity ? Quaternion.identity : Quaternion.Euler( rotToSet );
        Vector3 tempScale = setToIdentity ? Vector3.one : scaleToSet;

        if( local )
        {
            if( updatePosition ){
                transformToSet.localPosition = tempPos;
            }
            if( updateRotation ){
                transformToSet.localRotation = tempRot;
            }
            if( updateScale ){
                transformToSet.localScale = tempScale;
            }
        }
        else
        {
            if( updatePosition ){
                transformToSet.position = tempPos;
            }
            if( updateRotation ){
                transformToSet.rotation = tempRot;
            }
            if( updateScale ){
                // Scale is written as localScale in both modes, because Transform has no settable
                // world scale.
                transformToSet.localScale = tempScale;
            }
        }
    }
}
