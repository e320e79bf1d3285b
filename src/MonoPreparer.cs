using UnityEngine;

public abstract class MonoPreparer : MonoBehaviour, ContentPreparationInterface
{
    // whether we have started our preparation
    private bool m_preparationStarted = false;

    /// <summary>
    /// The get preparation progress retrieves the preparation progress of an
    /// MonoPreapreer
    /// </summary>
    public float GetPreparationProgress()
    {
        // if we have not started our prepare, start it
        if(!m_preparationStarted)
        {
            StartPrepationLogic();
            m_preparationStarted = true;
        }

        // return our prepare logic
        return PreparationProgressLogic();
    }

    /// <summary>
    /// Call when the app is paused and we need to cancel our preparation. This resets
    /// the <see cref="m_preparationStarted"/>. We assume that should be in a state in
    /// which we can continue our preparation and do so in <see cref="GetPreparationProgress"/>
    /// </summary>
    public void CancelPreparation()
    {
        // call our derived logic for pausing
        CancelPreparationLogic();

        // disable preparation started
        m_preparationStarted = false;
    }

    /// <summary>
    /// Logic for what to perform when the CancelPreperation method is called, this occurrs
    /// when MonoPreparer is paused, but has not yet finished preparing.
    /// </summary>
    protected abstract void CancelPreparationLogic();

    /// <summary> 
    /// Returns a value between 0.0f and 1.0f detailing the preparation progress for this registered 
    /// MonoPreparer.
    /// </summary>
    protected abstract float PreparationProgressLogic();

    /// <summary>
    /// Performs any required initialisation before preparation progress can begin for a MonoPreparer
    /// </summary>
    protected abstract void StartPrepationLogic();
}
