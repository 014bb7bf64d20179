/*
 * Two handles, each owning a 16-byte native holder from Module1.NewBlock: PlanesGroupHandle wraps
 * an ISelectPlanesGroup pointer and PlanesGroupObserverHandle wraps a NativeObserver pointer. The
 * group handle returns its pointer by reading the holder's first word, through either
 * GetPlanesGroup or the member-selection operator. Each reset hands its holder to a NativeModule
 * routine. Dispose in either mode ends in Module1.ReleaseBlock, which receives the pPtr field by
 * reference and the handle's reset method.
 */
using System;
 
public sealed partial class PlanesGroupHandle : global::System.IDisposable
{
    public unsafe global::Cnc.Planes.Observable.ISelectPlanesGroup* GetPlanesGroup()
    {
        global::Cnc.Planes.Observable.ISelectPlanesGroup* result = *(global::Cnc.Planes.Observable.ISelectPlanesGroup**)pPtr;
        global::System.GC.KeepAlive(this);
        return result;
    }
 
    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe global::Cnc.Planes.Observable.ISelectPlanesGroup* op_MemberSelection()
    {
        // This reads the same first word as GetPlanesGroup, so both routes give the same pointer.
        // SpecialName with this name marks it as the -> operator for languages such as C++/CLI
        // that map it.
        global::Cnc.Planes.Observable.ISelectPlanesGroup* result = *(global::Cnc.Planes.Observable.ISelectPlanesGroup**)pPtr;
        global::System.GC.KeepAlive(this);
        return result;
    }
 
    public unsafe void reset()
    {
        global::NativeModule.ResetPlanesGroup(pPtr);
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
            // The finalizer route takes the same release path as explicit disposal, so the holder
            // is released either way.
            ReleaseOnFinalize();
        }
    }
 
    unsafe global::NativeInterop.PlanesGroupBlock* pPtr;
 
    public void Dispose()
    {
        Dispose(true);
        global::System.GC.SuppressFinalize(this);
        global::System.GC.KeepAlive(this);
    }

    public unsafe PlanesGroupHandle(global::Cnc.Planes.Observable.ISelectPlanesGroup* p)
    {
        pPtr = Module1.NewBlock<global::NativeInterop.PlanesGroupBlock>(p);
    }

    private unsafe void ReleaseOnDispose()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void ReleaseOnFinalize()
    {
        ReleaseOnDispose();
    }
}
 
public sealed partial class PlanesGroupObserverHandle : global::System.IDisposable
{
    public unsafe void reset()
    {
        // The observer holder goes to ResetModelObserver, not to ResetPlanesGroup as the group
        // handle's holder does.
        global::NativeModule.ResetModelObserver(pPtr);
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
 
    unsafe global::NativeInterop.PlanesGroupObserverBlock* pPtr;
 
    public void Dispose()
    {
        Dispose(true);
        global::System.GC.SuppressFinalize(this);
        global::System.GC.KeepAlive(this);
    }

    public unsafe PlanesGroupObserverHandle(NativeInterop.NativeObserver* p)
    {
        // The holder's first word becomes this NativeObserver pointer.
        pPtr = Module1.NewBlock<global::NativeInterop.PlanesGroupObserverBlock>(p);
    }

    private unsafe void ReleaseOnDispose()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void ReleaseOnFinalize()
    {
        ReleaseOnDispose();
    }
}
