/*
 * Owns one native block built around a coordinate values observer node, in the same shape as the
 * display observer handle. op_MemberSelection exposes the raw node so a caller can detach it
 * natively before reset runs. Both Dispose paths end in Module1.ReleaseBlock, with reset as its
 * callback.
 */
using System;
using System.Runtime.ExceptionServices;
using ManagedUI.Interop;
using NativeInterop;

/// <summary>
/// Owning handle of a native values observer.
/// </summary>
public sealed partial class CoordinateValuesObserverHandle : IDisposable
{
    private unsafe CoordinateValuesObserverBlock* pPtr;

    public unsafe CoordinateValueNode* op_MemberSelection()
    {
        // Reads the first pointer-sized field of the native block as the values observer.
        return (CoordinateValueNode*)Module1.Held(pPtr);
    }

    public unsafe void reset()
    {
        NativeMethods.ResetCoordinateValuesObserver(pPtr);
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
    /// p is the node returned when EditableCoordinateBase follows a native value list; the handle
    /// keeps only the block built around it.
    /// </summary>
    public unsafe CoordinateValuesObserverHandle(CoordinateValueNode* p)
    {
        pPtr = Module1.NewBlock<CoordinateValuesObserverBlock>(p);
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
