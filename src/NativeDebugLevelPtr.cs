/*
 * Owns a native block holding an editable debug level pointer. Both accessors dereference the
 * block's first pointer-sized field, and both Dispose branches end in Module1.ReleaseBlock, which
 * is given reset as its callback.
 */
using System;
using System.Runtime.ExceptionServices;
using static Cnc.Planes.Observable.IPlaneTreeItem;
using NativeInterop;

/// <summary>
/// Owning handle of a native editable debug level.
/// </summary>
public sealed partial class NativeDebugLevelPtr : IDisposable
{
    private unsafe NativeDebugLevelBlock* pPtr;

    public unsafe IEditableDebugLevel* GetNativeDebugLevel()
    {
        // The read is unchecked, so pPtr must still point to a live block.
        return *(IEditableDebugLevel**)pPtr;
    }

    public unsafe IEditableDebugLevel* op_MemberSelection()
    {
        return *(IEditableDebugLevel**)pPtr;
    }

    /// <summary>
    /// DestroyPointer passes this method to Module1.ReleaseBlock as its callback.
    /// </summary>
    public unsafe void reset()
    {
        NativeMethods.ResetDebugLevel(pPtr);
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

    public unsafe NativeDebugLevelPtr(IEditableDebugLevel* p)
    {
        pPtr = Module1.NewBlock<NativeDebugLevelBlock>(p);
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
