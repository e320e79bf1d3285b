/*
 * Base component that ties a subclass's event subscriptions to the Unity lifecycle. Awake and
 * OnEnable subscribe, and OnDisable and OnDestroy unsubscribe, each only when its public flag is
 * set. Subclasses supply RegisterListeners and UnregisterListeners, and the optional Awake and
 * Destroy hooks run after the flagged step.
 */
using UnityEngine;

public abstract class AnalyticsListenerZALDEFEN : MonoBehaviour
{
    public bool RegisterOnAwake = true;
    public bool RegisterOnEnable = true;
    public bool UnRegisterOnDisable = true;
    public bool UnRegisterOnDestroy = true;

    protected abstract void RegisterListeners();
    protected abstract void UnregisterListeners();

    protected virtual void OnAwakeLogic() {}
    protected virtual void OnDestroyLogic() {}

    void Awake()
    {
        if( RegisterOnAwake )
        {
            PerformRegisterListeners();
        }

        OnAwakeLogic();
    }

    void OnEnable()
    {
        if( RegisterOnEnable )
        {
            PerformRegisterListeners();
        }
    }

    void OnDisable()
    {
        if( UnRegisterOnDisable )
        {
            PerformUnregisterListeners();
        }
    }

    void OnDestroy()
    {
        if( UnRegisterOnDestroy )
        {
            PerformUnregisterListeners();
        }

        OnDestroyLogic();
    }

    void PerformRegisterListeners()
    {
        // Unsubscribing first stops a handler from being attached twice when both Awake and
        // OnEnable register during the same start-up.
        PerformUnregisterListeners();
        RegisterListeners();
    }

    void PerformUnregisterListeners()
    {
        UnregisterListeners();
    }
}
