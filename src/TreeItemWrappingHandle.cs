/*
 * Owns a native wrapping block built around another native block, freeing that allocation if
 * construction fails. GetWrapped reads the inner block pointer, and reset and disposal pass the
 * block to native routines.
 */
using System;
using System.Runtime.ExceptionServices;
#pragma warning disable 1591

public sealed partial class TreeItemWrappingHandle : IDisposable
{
    #region ------------- Fields -------------

    private unsafe NativeInterop.TreeItemWrappingBlock* pPtr;

    #endregion

    #region ---- Constructors ----

    public unsafe TreeItemWrappingHandle(NativeInterop.NativeBlock* native)
    {
        // Allocation and construction are separate steps: if ConstructWrapping throws, constructed
        // stays false and the finally deletes the raw allocation with the same size; a null
        // allocation skips construction and leaves the handle holding null.
        NativeInterop.TreeItemWrappingBlock* block = (NativeInterop.TreeItemWrappingBlock*)Module1.@new(16ul);
        bool constructed = false;
        NativeInterop.TreeItemWrappingBlock* result;
        try
        {
            if (block != null)
            {
                result = Module1.ConstructWrapping(block, native);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                Module1.delete(block, 16ul);
            }
        }
        // result is assigned on every path that reaches here, since a throw leaves the
        // constructor.
        this.pPtr = result;
    }

    #endregion

    #region ------------ Methods -------------

    public unsafe NativeInterop.NativeBlock* GetWrapped()
    {
        // Reads the first pointer-sized field of the block; a handle holding null cannot be read.
        NativeInterop.NativeBlock* result = *(NativeInterop.NativeBlock**)this.pPtr;
        GC.KeepAlive(this);
        return result;
    }

    public unsafe void reset()
    {
        Module1.ResetWrapping(this.pPtr);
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

    private unsafe void OnDisposing()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void OnFinalizing()
    {
        OnDisposing();
    }
}
