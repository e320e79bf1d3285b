/*
 * Sets a new VuforiaBehaviourComponentFactory as BehaviourComponentFactory.Instance in Awake, so
 * Vuforia creates this project's subclasses whenever it adds behaviours.
 */
using UnityEngine;


/// <summary>
/// This Monobehaviour is required to be set up in the starter scene
/// of an vuforia application.
/// It will set the ComponentFactory state for Vuforia.
/// </summary>
public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
    void Awake()
    {
        // Set the Vuforia factory implementation for Behaviours
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
}
