/*
 * Owns a native block holding a collection observer pointer, as a disposable handle. GetCollection
 * reads the pointer directly from the block, op_MemberSelection fetches it through Module1.Held,
 * and reset and disposal hand the block to native routines. ProxiedTreeItemCollection uses
 * GetCollection to gate notifications and the remaining members to detach and release the
 * observer.
 */
using System;
using System.Runtime.ExceptionServices;
#pragma warning disable 1591

public sealed partial class NativeCollectionObserver : IDisposable
{
    #region ------------- Fields -------------

    private unsafe NativeInterop.NativeCollectionObserverBlock* pPtr;

    #endregion ------- Fields -------

    #region ------------ Methods ------------

    public unsafe ManagedUI.Interop.CollectionObserverNative* GetCollection()
    {
        // Dereferences the block as a pointer to the observer pointer, so the block pointer itself
        // must be non-null.
        ManagedUI.Interop.CollectionObserverNative* result = *(ManagedUI.Interop.CollectionObserverNative**)this.pPtr;
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Reads the same stored pointer as GetCollection; a released block gives null.
    /// </summary>
    public unsafe ManagedUI.Interop.CollectionObserverNative* op_MemberSelection()
    {
        ManagedUI.Interop.CollectionObserverNative* result = (ManagedUI.Interop.CollectionObserverNative*)Module1.Held(this.pPtr);
        GC.KeepAlive(this);
        return result;
    }

    public unsafe void reset()
    {
        Module1.ResetCollectionObserver(this.pPtr);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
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
        GC.KeepAlive(this);
    }

    #endregion

    #endregion

    #endregion

    public unsafe NativeCollectionObserver(ManagedUI.Interop.CollectionObserverNative* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.NativeCollectionObserverBlock>(p);
    }

    private unsafe void OnDisposing()
    {
        // The field goes by reference and reset as a delegate; disposing and finalizing both end
        // here.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void OnFinalizing()
    {
        OnDisposing();
    }
}
