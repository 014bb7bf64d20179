/*
 * Holds two disposable handles over native blocks: one wraps the editable offset method pointer
 * and lets callers read it back, the other wraps a native observer for an editable value. Both
 * create their block with Module1.NewBlock and free it through Module1.ReleaseBlock with their own
 * reset as callback, from either Dispose or the finalizer. EditableValueViewModelBase owns one of
 * each, for its native model and its property observer.
 */
#pragma warning disable 0105
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class EditableOffsetMethodHandle : IDisposable
{
    private  unsafe EditableOffsetMethodBlock* pPtr  ;
    
    public unsafe IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* GetNativeModel() {
        // Dereferences the first slot of the block to get the model pointer; RawNativeModel in the
        // view model base reads through this.
        var result = *(( IToolpathToolPlaneWorkOffset.IEditableOffsetMethod** )pPtr); 
        // Keeps this handle alive until after the block is read, so finalization cannot release it
        // mid-read.
        GC.KeepAlive(this); 
        return result;
    }
    
    [System.Runtime.CompilerServices.SpecialName] 
    public unsafe IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* op_MemberSelection() {
        var result = *(( IToolpathToolPlaneWorkOffset.IEditableOffsetMethod** )pPtr); 
        GC.KeepAlive(this); 
        return result;
    }
    
    public unsafe void reset() {
        Module1.ResetNativeModel(pPtr); 
        GC.KeepAlive(this); 
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        // Both paths reach ReleaseHandle; FinalizeHandle only forwards to it.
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
    
    ~EditableOffsetMethodHandle() {
        Dispose(false);
    }

    public unsafe EditableOffsetMethodHandle(IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* p)
    {
        pPtr = Module1.NewBlock<EditableOffsetMethodBlock>(p);
    }

    private unsafe void ReleaseHandle()
    {
        // Passes the field by reference so ReleaseBlock can update it, with reset as the callback.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeHandle()
    {
        ReleaseHandle();
    }
}

public sealed partial class EditableValueObserverHandle : IDisposable
{
    private  unsafe EditableValueObserverBlock* pPtr  ;
    
    public unsafe void reset() {
        // Resets through the editable value observer call rather than the native model reset used
        // by EditableOffsetMethodHandle.
        Module1.ResetEditableValueObserver(pPtr); 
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
    
    ~EditableValueObserverHandle() {
        Dispose(false);
    }

    public unsafe EditableValueObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<EditableValueObserverBlock>(p);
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
