/*
 * Owns a native block allocated by Module1.NewBlock around a group tree item pointer, and hands
 * that pointer back on request until disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativeGroupTreeItemHandle : IDisposable
{
  private unsafe NativeInterop.NativeGroupTreeItemBlock* pPtr;

  [SpecialName]
  public unsafe Cnc.Planes.Observable.IGroupTreeItem* op_MemberSelection()
  {
    // The block's first slot holds the item pointer. KeepAlive keeps this handle reachable until
    // the read is done.
    Cnc.Planes.Observable.IGroupTreeItem* result = *(Cnc.Planes.Observable.IGroupTreeItem**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  [HandleProcessCorruptedStateExceptions]
  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
      this.DestroyPointer();
    else
      this.FinalizePointer();
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
    GC.KeepAlive(this);
  }

  public unsafe NativeGroupTreeItemHandle(Cnc.Planes.Observable.IGroupTreeItem* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativeGroupTreeItemBlock>(p);
  }

  private unsafe void DestroyPointer()
  {
    // Unlike the other handles, passes no reset callback to ReleaseBlock.
    Module1.ReleaseBlock(ref pPtr, null);
  }

  private void FinalizePointer()
  {
    DestroyPointer();
  }
}
