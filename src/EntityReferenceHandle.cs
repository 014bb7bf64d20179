/*
 * Wraps one native block that holds an entity reference pointer, as a disposable handle created
 * from that pointer. Both readers, reset and disposal go through the single block pointer field,
 * and disposing and finalizing take the same release path.
 */
using System;
using System.Runtime.ExceptionServices;
#pragma warning disable 1591

public sealed partial class EntityReferenceHandle : IDisposable
{
    #region ------------- Fields -------------

    private unsafe NativeInterop.EntityReferenceBlock* pPtr;

    #endregion

    #region ------------ Methods -------------

    public unsafe IEntityReference* GetReference()
    {
        // Reads the first pointer-sized field of the block as the reference, so the block pointer
        // must be non-null here; KeepAlive holds the handle reachable until the read is done.
        IEntityReference* result = *(IEntityReference**)this.pPtr;
        GC.KeepAlive(this);
        return result;
    }

    public unsafe IEntityReference* op_MemberSelection()
    {
        IEntityReference* result = *(IEntityReference**)this.pPtr;
        GC.KeepAlive(this);
        return result;
    }

    public unsafe void reset()
    {
        Module1.ResetEntityReference(this.pPtr);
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

    public unsafe EntityReferenceHandle(IEntityReference* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.EntityReferenceBlock>(p);
    }

    private unsafe void OnDisposing()
    {
        // The field is passed by reference so the release routine can change it, and reset is
        // handed over as a delegate.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void OnFinalizing()
    {
        OnDisposing();
    }
}
