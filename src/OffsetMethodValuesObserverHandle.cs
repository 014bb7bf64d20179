#pragma warning disable 0105
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class OffsetMethodValuesObserverHandle : IDisposable
{
    /// <summary>
    /// Opaque native storage pointing at the observer of a value list.
    /// </summary>
    private  unsafe OffsetMethodValuesObserverBlock* pPtr  ;
    
    [System.Runtime.CompilerServices.SpecialName] 
    public unsafe ManagedUI.Interop.OffsetMethodValueNode* op_MemberSelection() {
        // Reads the observer pointer stored at the start of the block. The result is not valid after
        // reset.
        var result = (ManagedUI.Interop.OffsetMethodValueNode*)Module1.Held(pPtr); 
        GC.KeepAlive(this); 
        return result;
    }
    
    public unsafe void reset() {
        Module1.ResetValuesObserver(pPtr); 
        GC.KeepAlive(this); 
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        // Explicit disposal and finalization release the block through separate routines.
        if (disposing)
        {
            ReleaseHandle();
        }
        else
        {
            FinalizeHandle();
        }
    }
    
    public void Dispose() {
        Dispose( true); 
        GC.SuppressFinalize(this); 
        GC.KeepAlive(this);
    }
    
    ~OffsetMethodValuesObserverHandle() {
        Dispose(false);
    }

    public unsafe OffsetMethodValuesObserverHandle(ManagedUI.Interop.OffsetMethodValueNode* p)
    {
        pPtr = Module1.NewBlock<OffsetMethodValuesObserverBlock>(p);
    }

    private unsafe void ReleaseHandle()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeHandle()
    {
        ReleaseHandle();
    }
}
