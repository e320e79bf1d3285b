/*
 * Supplies Vuforia with this project's concrete behaviour classes. Each method adds a new
 * component of the matching subclass to the given GameObject and returns it typed as the abstract
 * base. ComponentFactoryStarterBehaviour installs an instance as
 * BehaviourComponentFactory.Instance in Awake.
 */
using UnityEngine;

/// <summary>
/// This class illustrates how custom implementations of a Vuforia component can be defined.
/// The "Component Factory" pattern is used. This allows to replace all classes derived from the
/// Abstract Behaviours that are part of /Scripts/impl and /Scripts, to be replaced by custom
/// implementations.
/// This class shows how to use the custom implementation for the Trackable type.
/// Use your own implementation that must be derived from the interface class.
/// To use your custom implementation you need to register it with the Vuforia Core, before the Core is initialized.
/// Vuforia Core is initialized in "Awake" thefore the recommended way of registering
/// custom components, is to assign the ComponentFactoryStarterBehaviour to the scene.
/// Assigning will call a function
/// that will register the custom component factory before Vuforia is initialized.
/// </summary>
public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
{
    #region PUBLIC_MEMBER_METHODS
    
    /// <summary>
    /// When QCAR is enabled, MaskOutBehaviour replaces all of the renderer's materials with its
    /// mask material.
    /// </summary>
    public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MaskOutBehaviour>();
    }
    
    
    public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<VirtualButtonBehaviour>();
    }
    
    
    /// <summary>
    /// When QCAR is enabled, TurnOffBehaviour destroys the object's MeshRenderer and MeshFilter in
    /// Awake.
    /// </summary>
    public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
    { 
        return gameObject.AddComponent<TurnOffBehaviour>();
    }
    
    
    public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
    {
        // ImageTargetBehaviour adds no logic of its own over ImageTargetAbstractBehaviour.
        return gameObject.AddComponent<ImageTargetBehaviour>();
    }
    
    
    public MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MarkerBehaviour>();
    }
    
    
    public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MultiTargetBehaviour>();
    }
    
    
    public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<CylinderTargetBehaviour>();
    }
    
    
    public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
    {
        // Like the marker, multi target and cylinder target types, WordBehaviour is an empty
        // subclass of its abstract base.
        return gameObject.AddComponent<WordBehaviour>();
    }

    #endregion // PUBLIC_MEMBER_METHODS
}
