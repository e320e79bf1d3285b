using UnityEngine;

public abstract class MonoBuffer : MonoBehaviour, BufferInterface
{   
    // keep track of whether we have initialised our buffer
    private bool bufferInited = false;

    protected float bufferPercentage;

    /// <summary>
    /// Provides an interface for logic to be performed when <see cref="MonoBuffer.SetBufferPercentage"/>
    /// has been set after the first set.
    /// </summary>
    protected abstract void OnBufferPercentageUpdatedLogic();

    /// <summary>
    /// Provide an interface for resetting MonoBuffer dependent logic when
    /// calling <see cref="MonoBuffer.ResetBuffer"/>.
    /// </summary>
    protected abstract void ResetBufferLogic();

    /// <summary>
    /// Provides an interface for logic to be performed when <see cref="MonoBuffer.SetBufferPercentage"/>
    /// has not been called before and should initialise.
    /// </summary>
    protected abstract void StartBufferLogic();

    /// <summary>
    /// Defines an interface for logic performed when the buffer has finished.
    /// </summary>
    protected abstract void FinishBufferLogic();

    /// <summary>
    /// Gets the buffer percentage.
    /// </summary>
    public float GetBufferPercentage()
    {
        return bufferPercentage;
    }

    /// <summary>
    /// Set the current buffering percentage.
    /// </summary>
    public void SetBufferPercentage(float toPercentage)
    {
        /* 
         * Check we are at the start of our buffer (bufferInited is
         * false). We can get this called from different sources and we
         * want to ensure that our buffer is initialised using this 
         * method only.
         */
        if(bufferInited == false)
        {
            bufferInited = true;
            StartBufferLogic();
        }

        // store our percentage value
        bufferPercentage = toPercentage;

        // pass logic onto our derived class
        OnBufferPercentageUpdatedLogic();
    }

    /// <summary>
    /// Resets the current buffer allowing monobuffer subclasses to be used again.
    /// </summary>
    public void ResetBuffer()
    {
        bufferPercentage = 0.0f;
        bufferInited = false;
        ResetBufferLogic();
    }

    /// <summary>
    /// Finish the buffer.
    /// </summary>
    public void FinishBuffer()
    {
        bufferInited = false;

        FinishBufferLogic();
    }
}
