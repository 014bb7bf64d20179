/*
 * Wraps native blocks in two disposable handles, one around an axis combination reference and one
 * around a native observer. Each constructor builds its block with Module1.NewBlock, and both
 * Dispose and the finalizer free it through Module1.ReleaseBlock, passing the handle's own reset
 * as the callback.
 */
#pragma warning disable 0105
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class AxisCombinationHandle : IDisposable
{
    /// <summary>
    /// Native block created by the constructor; reads below treat its first pointer-sized slot as
    /// the reference pointer.
    /// </summary>
    private  unsafe AxisCombinationBlock* pPtr  ;
    
    public unsafe IAxisCombinationReference* GetReference() {
        // Reads the pointer stored at the start of the block; op_MemberSelection below performs
        // the same read.
        var result = *(( IAxisCombinationReference** )pPtr); 
        // Keeps the handle reachable until the read finishes, so the finalizer cannot free the
        // block while it is being read.
        GC.KeepAlive(this); 
        return result;
    }
    
    [System.Runtime.CompilerServices.SpecialName] 
    public unsafe IAxisCombinationReference* op_MemberSelection() {
        var result = *(( IAxisCombinationReference** )pPtr); 
        GC.KeepAlive(this); 
        return result;
    }
    
    public unsafe void reset() {
        Module1.ResetNativeModel(pPtr); 
        GC.KeepAlive(this); 
    }
    
    /// <summary>
    /// Both branches end in ReleaseHandle, so explicit disposal and finalization free the block the
    /// same way.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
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
    
    ~AxisCombinationHandle() {
        Dispose(false);
    }

    public unsafe AxisCombinationHandle(IAxisCombinationReference* p)
    {
        pPtr = Module1.NewBlock<AxisCombinationBlock>(p);
    }

    private unsafe void ReleaseHandle()
    {
        // The field goes by reference, so ReleaseBlock can update it, and reset goes as the
        // callback.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeHandle()
    {
        ReleaseHandle();
    }
}

public sealed partial class AxisCombinationObserverHandle : IDisposable
{
    private  unsafe AxisCombinationObserverBlock* pPtr  ;
    
    public unsafe void reset() {
        // Uses the observer reset call, where AxisCombinationHandle.reset uses the native model
        // reset.
        Module1.ResetModelObserver(pPtr); 
        GC.KeepAlive(this); 
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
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
    
    ~AxisCombinationObserverHandle() {
        Dispose(false);
    }

    public unsafe AxisCombinationObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<AxisCombinationObserverBlock>(p);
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
