/*
 * Vuforia AR behaviour for a camera; its constructor sets mAndroidUnityPlayer to a new
 * AndroidUnityPlayer.
 */
using UnityEngine;


/// <summary>
/// This MonoBehaviour implements the Augmented Reality functionality.
/// </summary>
[RequireComponent(typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
    private QCARBehaviour()
    {
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }
}
