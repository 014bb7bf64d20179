/*
 * Owns one native coordinate-display observer block. The constructor wraps the observer pointer
 * through Module1.NewBlock, and both Dispose paths end in DestroyPointer, which passes the field
 * by reference to Module1.ReleaseBlock with reset as its callback.
 */
using System;
using System.Runtime.ExceptionServices;
using NativeInterop;

/// <summary>
/// Owning handle of a coordinate display model's native observer.
/// </summary>
public sealed partial class CoordinateDisplayObserverHandle : IDisposable
{
    private unsafe CoordinateDisplayObserverBlock* pPtr;

    /// <summary>
    /// DestroyPointer hands this method to Module1.ReleaseBlock as the release callback.
    /// </summary>
    public unsafe void reset()
    {
        NativeMethods.ResetCoordinateDisplayObserver(pPtr);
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

    public unsafe CoordinateDisplayObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<CoordinateDisplayObserverBlock>(p);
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
