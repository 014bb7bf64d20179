/*
 * Owns a native block created by Module1.NewBlock around an IPlaneSelection pointer, and returns
 * that pointer from the block on request. On disposal it hands the block, with this handle's
 * reset, to ReleaseBlock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativePlaneSelectionHandle : IDisposable
{
  private unsafe NativeInterop.NativePlaneSelectionBlock* pPtr;

  public unsafe IPlaneSelection* GetPlaneSelection()
  {
    // The block's first slot holds the selection pointer. KeepAlive keeps the handle reachable
    // until the pointer is read.
    IPlaneSelection* result = *(IPlaneSelection**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  [SpecialName]
  public unsafe IPlaneSelection* op_MemberSelection()
  {
    IPlaneSelection* result = *(IPlaneSelection**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  public unsafe void reset()
  {
    NativeModule.ResetPlaneSelection(this.pPtr);
    GC.KeepAlive(this);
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

  public unsafe NativePlaneSelectionHandle(IPlaneSelection* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativePlaneSelectionBlock>(p);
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
