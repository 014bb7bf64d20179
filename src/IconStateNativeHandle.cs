public sealed partial class IconStateNativeHandle : System.IDisposable
{
    private unsafe NativeInterop.IconStateBlock* pPtr;
    
    public unsafe Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* GetModel()
    {
        // The first word of the native block is the model pointer; it remains valid until reset or
        // Dispose.
        Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* result = *((Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState**)(this.pPtr));
        System.GC.KeepAlive(this);
        return result;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public unsafe Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* op_MemberSelection()
    {
        Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* result = *((Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState**)(this.pPtr));
        System.GC.KeepAlive(this);
        return result;
    }
    
    /// <summary>
    /// Releases the native model; pointers already returned by GetModel must not be used
    /// afterwards.
    /// </summary>
    public unsafe void reset()
    {
        global::Module1.ResetNativeModel(this.pPtr);
        System.GC.KeepAlive(this);
    }
    
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Disposing and finalizing take separate native release paths.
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

    public unsafe IconStateNativeHandle(Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.IconStateBlock>(p);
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
