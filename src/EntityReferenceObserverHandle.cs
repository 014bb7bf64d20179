/*
 * Keeps an entity reference observer pointer in a 16-byte native block that Module1.NewBlock
 * allocates in the constructor. Both Dispose paths end in OnDisposing, which hands the block to
 * Module1.ReleaseBlock. That call runs reset to detach and free the observer, frees the 16-byte
 * block, and nulls pPtr through its ref argument. Repeated disposal therefore does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
#pragma warning disable 1591

public sealed partial class EntityReferenceObserverHandle : IDisposable
{
    #region ------------- Fields -------------

    private unsafe NativeInterop.EntityReferenceObserverBlock* pPtr;

    #endregion

    #region ------------ Methods -------------

    public unsafe void reset()
    {
        // The KeepAlive call stops this handle from being finalized during the native reset.
        Module1.ResetEntityReferenceObserver(this.pPtr);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        // Dispose(true) calls OnDisposing; the finalizer path calls OnFinalizing.
        if (disposing)
        {
            this.OnDisposing();
        }
        else
        {
            this.OnFinalizing();
        }
    }

    #region ---- Overrides ----

    #region ---- IDisposable ----

    /// <summary>
    /// [InheritDoc]
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        // Keeps the handle reachable until Dispose and SuppressFinalize have both returned.
        GC.KeepAlive(this);
    }

    #endregion

    #endregion

    #endregion

    public unsafe EntityReferenceObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.EntityReferenceObserverBlock>(p);
    }

    private unsafe void OnDisposing()
    {
        // ReleaseBlock calls reset before it frees the block, because reset reads the observer
        // pointer through this same pPtr field. Afterwards pPtr is null.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void OnFinalizing()
    {
        OnDisposing();
    }
}
