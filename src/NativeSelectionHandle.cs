using System;
using System.Runtime.ExceptionServices;
using NativeInterop;

/// <summary>
/// Owning handle of a native selection.
/// </summary>
public sealed partial class NativeSelectionHandle : IDisposable
{
    private unsafe NativeSelectionBlock* pPtr;

    public unsafe void reset()
    {
        NativeMethods.ResetSelection(pPtr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The finalizer path releases only the native block.
            ReleaseAll();
        }
        else
        {
            ReleaseNative();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe NativeSelectionHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<NativeSelectionBlock>(p);
    }

    private unsafe void ReleaseAll()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void ReleaseNative()
    {
        ReleaseAll();
    }
}
