/*
 * Owns a native block created from an IPlaneTreeItem pointer and hands that item pointer back on
 * request. Both Dispose paths release the block through Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using System;

public sealed partial class PlaneTreeItemHandle : IDisposable
{
    private unsafe NativeInterop.PlaneTreeItemBlock* pPtr;

    public unsafe Cnc.Planes.Observable.IPlaneTreeItem* op_MemberSelection()
    {
        // Reads the block's first pointer-sized field as the item pointer; KeepAlive keeps this
        // handle reachable until after the read.
        Cnc.Planes.Observable.IPlaneTreeItem* result = *(Cnc.Planes.Observable.IPlaneTreeItem**)pPtr;
        GC.KeepAlive(this);

        return result;
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            DestroyPointer();
        }
        else
        {
            FinalizePointer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // The block has just been released, so finalization is suppressed.
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe PlaneTreeItemHandle(Cnc.Planes.Observable.IPlaneTreeItem* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.PlaneTreeItemBlock>(p);
    }

    private unsafe void DestroyPointer()
    {
        // The field is passed by reference so the call can update it.
        Module1.ReleaseBlock(ref pPtr, null);
    }

    private void FinalizePointer()
    {
        DestroyPointer();
    }
}
