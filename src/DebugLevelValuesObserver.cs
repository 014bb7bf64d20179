public sealed partial class DebugLevelValuesObserver : System.IDisposable
{
    private unsafe NativeInterop.DebugLevelValuesObserverBlock* pPtr;
    
    [System.Runtime.CompilerServices.SpecialName()]
    public unsafe ManagedUI.Interop.DebugLevelValueNode* op_MemberSelection()
    {
        // The first word of the native block holds the node pointer; it is read each time, so the
        // result reflects the latest reset.
        ManagedUI.Interop.DebugLevelValueNode* result = (ManagedUI.Interop.DebugLevelValueNode*)global::Module1.Held(this.pPtr);
        System.GC.KeepAlive(this);
        return result;
    }
    
    /// <summary>
    /// Releases the node held in the native block; after this the pointer returned by
    /// op_MemberSelection is not to be used.
    /// </summary>
    public unsafe void reset()
    {
        global::Module1.ResetValuesObserver(this.pPtr);
        System.GC.KeepAlive(this);
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Disposing and finalizing take different release paths, since only the disposing path may
        // touch other managed objects.
        if (disposing)
        {
            this.DestroyPointer();
        }
        else
        {
            this.FinalizePointer();
        }
    }
    
    public void Dispose()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }

    public unsafe DebugLevelValuesObserver(ManagedUI.Interop.DebugLevelValueNode* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.DebugLevelValuesObserverBlock>(p);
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
