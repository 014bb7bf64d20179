public sealed partial class IconStateModelObserver : System.IDisposable
{
    private unsafe NativeInterop.IconStateModelObserverBlock* pPtr;
    
    /// <summary>
    /// Releases the native observer so it no longer gets model callbacks.
    /// </summary>
    public unsafe void reset()
    {
        global::Module1.ResetModelObserver(this.pPtr);
        System.GC.KeepAlive(this);
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Only explicit disposal takes the full release path; the finalizer uses the other one.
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

    public unsafe IconStateModelObserver(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.IconStateModelObserverBlock>(p);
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
