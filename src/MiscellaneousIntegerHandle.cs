/*
 * Two handle classes follow one pattern. Each owns a 16-byte native block from Module1.NewBlock
 * whose first word holds a host pointer. For the integer handle that pointer is a model, and its
 * reset only drops it, because the host keeps the model. For the observer handle it is an
 * observer, and its reset detaches it from the host model and frees it. Dispose, on either path,
 * goes through Module1.ReleaseBlock, which calls reset, frees the block and nulls pPtr. A repeated
 * Dispose therefore does nothing.
 */
using System;
 
public sealed partial class MiscellaneousIntegerHandle : global::System.IDisposable
{
    public unsafe global::IMiscellaneousInteger* GetMiscellaneousInteger()
    {
        // Reads the block's first word with no null check. Call it only before Dispose, which
        // frees the block and nulls pPtr.
        global::IMiscellaneousInteger* result = *(global::IMiscellaneousInteger**)pPtr;
        global::System.GC.KeepAlive(this);
        return result;
    }
 
    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe global::IMiscellaneousInteger* op_MemberSelection()
    {
        // Returns the same pointer as GetMiscellaneousInteger, with the same precondition.
        global::IMiscellaneousInteger* result = *(global::IMiscellaneousInteger**)pPtr;
        global::System.GC.KeepAlive(this);
        return result;
    }
 
    public unsafe void reset()
    {
        // Only clears the held pointer; the host's model itself is not freed.
        global::NativeModule.ResetMiscellaneousInteger(pPtr);
        global::System.GC.KeepAlive(this);
    }
 
    [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
        }
        else
        {
            ReleaseOnFinalize();
        }
    }
 
    unsafe global::NativeInterop.MiscellaneousIntegerBlock* pPtr;
 
    public void Dispose()
    {
        Dispose(true);
        global::System.GC.SuppressFinalize(this);
        global::System.GC.KeepAlive(this);
    }

    public unsafe MiscellaneousIntegerHandle(global::IMiscellaneousInteger* p)
    {
        pPtr = Module1.NewBlock<global::NativeInterop.MiscellaneousIntegerBlock>(p);
    }

    private unsafe void ReleaseOnDispose()
    {
        // ReleaseBlock calls reset while the block is still allocated, because reset reads through
        // pPtr. It then frees the 16 bytes and nulls pPtr through the ref.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void ReleaseOnFinalize()
    {
        ReleaseOnDispose();
    }
}
 
public sealed partial class MiscellaneousObserverHandle : global::System.IDisposable
{
    public unsafe void reset()
    {
        // Detaches the observer from its host model and frees it before clearing the block's word.
        global::NativeModule.ResetMiscellaneousObserver(pPtr);
        global::System.GC.KeepAlive(this);
    }
 
    [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
        }
        else
        {
            ReleaseOnFinalize();
        }
    }
 
    unsafe global::NativeInterop.MiscellaneousObserverBlock* pPtr;
 
    public void Dispose()
    {
        Dispose(true);
        global::System.GC.SuppressFinalize(this);
        global::System.GC.KeepAlive(this);
    }

    public unsafe MiscellaneousObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<global::NativeInterop.MiscellaneousObserverBlock>(p);
    }

    private unsafe void ReleaseOnDispose()
    {
        // The same order applies: reset, then free the block, then null pPtr.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void ReleaseOnFinalize()
    {
        ReleaseOnDispose();
    }
}
