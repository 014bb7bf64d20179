/*
 * Owns a native block created by Module1.NewBlock around a select-named-plane pointer. The
 * accessors read the pointer back from the block, and either Dispose path releases the block
 * through ReleaseBlock with this handle's reset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativeSelectNamedPlaneHandle : IDisposable
{
  private unsafe NativeInterop.NativeSelectNamedPlaneBlock* pPtr;

  public unsafe Cnc.Planes.Observable.ISelectNamedPlane* GetNativeSelection()
  {
    // Reads the pointer kept at the start of the block; op_MemberSelection performs the identical
    // read.
    Cnc.Planes.Observable.ISelectNamedPlane* result = *(Cnc.Planes.Observable.ISelectNamedPlane**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  [SpecialName]
  public unsafe Cnc.Planes.Observable.ISelectNamedPlane* op_MemberSelection()
  {
    Cnc.Planes.Observable.ISelectNamedPlane* result = *(Cnc.Planes.Observable.ISelectNamedPlane**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  public unsafe void reset()
  {
    global::NativeModule.ResetSelectNamedPlane(this.pPtr);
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

  public unsafe NativeSelectNamedPlaneHandle(Cnc.Planes.Observable.ISelectNamedPlane* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativeSelectNamedPlaneBlock>(p);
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
