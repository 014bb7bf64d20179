/*
 * Owns a native block holding an editable coordinate display pointer. GetNativeDisplay and
 * op_MemberSelection both read the first pointer-sized field of that block, and every Dispose path
 * ends in Module1.ReleaseBlock with reset as its callback.
 */
using System;
using System.Runtime.ExceptionServices;
using static Cnc.Planes.Observable.IPlaneTreeItem;
using NativeInterop;

/// <summary>
/// Owning handle of a native editable coordinate display.
/// </summary>
public sealed partial class NativeCoordinateDisplayPtr : IDisposable
{
    private unsafe NativeCoordinateDisplayBlock* pPtr;

    public unsafe IEditableCoordinateDisplay* GetNativeDisplay()
    {
        // No null check is made here, so pPtr must still point to a live block.
        return *(IEditableCoordinateDisplay**)pPtr;
    }

    public unsafe IEditableCoordinateDisplay* op_MemberSelection()
    {
        return *(IEditableCoordinateDisplay**)pPtr;
    }

    public unsafe void reset()
    {
        NativeMethods.ResetCoordinateDisplay(pPtr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            DestroyPointer();
        }
        else
        {
            FinalizePointer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// CoordinateDisplayViewModelBase calls this with the model pointer it receives; only the block
    /// built around p is stored.
    /// </summary>
    public unsafe NativeCoordinateDisplayPtr(IEditableCoordinateDisplay* p)
    {
        pPtr = Module1.NewBlock<NativeCoordinateDisplayBlock>(p);
    }

    private unsafe void DestroyPointer()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizePointer()
    {
        DestroyPointer();
    }
}
