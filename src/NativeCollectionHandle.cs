using System;
using System.Runtime.ExceptionServices;
using ManagedUI.Interop;
using NativeInterop;

/// <summary>
/// Owning handle of a native collection observer.
/// </summary>
public sealed partial class NativeCollectionHandle : IDisposable
{
    private unsafe NativeCollectionBlock* pPtr;

    public unsafe NativeCollectionItem* op_MemberSelection()
    {
        // Reads the first pointer-sized field of the native block as the collection item.
        return (NativeCollectionItem*)Module1.Held(pPtr);
    }

    public unsafe void reset()
    {
        NativeMethods.ResetCollection(pPtr);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The finalizer path frees only native memory.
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

    public unsafe NativeCollectionHandle(NativeCollectionItem* p)
    {
        pPtr = Module1.NewBlock<NativeCollectionBlock>(p);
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
