public sealed partial class IconStateValuesObserver : System.IDisposable
{
    private unsafe NativeInterop.IconStateValuesObserverBlock* pPtr;
    
    [System.Runtime.CompilerServices.SpecialName()]
    public unsafe ManagedUI.Interop.IconStateValueNode* op_MemberSelection()
    {
        // Reads the node pointer stored in the first word of the native block.
        ManagedUI.Interop.IconStateValueNode* result = (ManagedUI.Interop.IconStateValueNode*)global::Module1.Held(this.pPtr);
        System.GC.KeepAlive(this);
        return result;
    }
    
    /// <summary>
    /// Releases the node; pointers already obtained must not be used afterwards.
    /// </summary>
    public unsafe void reset()
    {
        global::Module1.ResetValuesObserver(this.pPtr);
        System.GC.KeepAlive(this);
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // The disposing and finalizing paths release differently.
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

    public unsafe IconStateValuesObserver(ManagedUI.Interop.IconStateValueNode* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.IconStateValuesObserverBlock>(p);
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
