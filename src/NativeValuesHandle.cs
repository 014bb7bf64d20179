using System;
using System.Runtime.ExceptionServices;
using NativeInterop;

/// <summary>
/// Owning handle of a native values observer.
/// </summary>
public sealed partial class NativeValuesHandle : IDisposable
{
    private unsafe NativeValuesBlock* pPtr;

    public unsafe void reset()
    {
        NativeMethods.ResetValues(pPtr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Managed and native parts are freed together only when Dispose is called explicitly.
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

    public unsafe NativeValuesHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<NativeValuesBlock>(p);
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
