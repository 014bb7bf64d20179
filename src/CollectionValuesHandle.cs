#pragma warning disable 0105
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class CollectionValuesHandle : IDisposable
{
    /// <summary>
    /// Opaque native storage pointing at a collection entry used to observe a value list.
    /// </summary>
    private  unsafe CollectionValuesBlock* pPtr  ;
    
    [System.Runtime.CompilerServices.SpecialName] 
    public unsafe ManagedUI.Interop.NativeCollectionEntry* op_MemberSelection() {
        // Reads the entry pointer stored at the start of the block. The result is not valid after
        // reset.
        var result = (ManagedUI.Interop.NativeCollectionEntry*)Module1.Held(pPtr); 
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
    
    ~CollectionValuesHandle() {
        Dispose(false);
    }

    public unsafe CollectionValuesHandle(ManagedUI.Interop.NativeCollectionEntry* p)
    {
        pPtr = Module1.NewBlock<CollectionValuesBlock>(p);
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
