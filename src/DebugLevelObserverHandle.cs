/*
 * Keeps a debug level observer pointer in a 16-byte native block that Module1.NewBlock allocates
 * when the handle is built. Dispose, on either path, passes the block to Module1.ReleaseBlock.
 * That call first runs reset, which detaches the observer from its host model and frees it. It
 * then frees the block and nulls pPtr, so a second Dispose does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using NativeInterop;

/// <summary>
/// Owning handle of a debug level model's native observer.
/// </summary>
public sealed partial class DebugLevelObserverHandle : IDisposable
{
    private unsafe DebugLevelObserverBlock* pPtr;

    public unsafe void reset()
    {
        // Module1.ResetObserverBlock clears the block's word once the observer is freed, so a
        // second reset finds null and does nothing.
        NativeMethods.ResetDebugLevelObserver(pPtr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The finalizer path releases only the native block.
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

    public unsafe DebugLevelObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<DebugLevelObserverBlock>(p);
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
