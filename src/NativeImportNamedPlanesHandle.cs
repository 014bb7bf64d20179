/*
 * Owns a native block created by Module1.NewBlock around an import-named-planes pointer. Both
 * accessors read the pointer back from the block, and either Dispose path releases the block
 * through ReleaseBlock with this handle's reset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativeImportNamedPlanesHandle : IDisposable
{
  private unsafe NativeInterop.NativeImportNamedPlanesBlock* pPtr;

  public unsafe Cnc.Planes.Observable.IImportNamedPlanes* GetNativePlanes()
  {
    // Reads the pointer stored at the start of the block; op_MemberSelection performs the same
    // read.
    Cnc.Planes.Observable.IImportNamedPlanes* result = *(Cnc.Planes.Observable.IImportNamedPlanes**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  [SpecialName]
  public unsafe Cnc.Planes.Observable.IImportNamedPlanes* op_MemberSelection()
  {
    Cnc.Planes.Observable.IImportNamedPlanes* result = *(Cnc.Planes.Observable.IImportNamedPlanes**)this.pPtr;
    GC.KeepAlive(this);
    return result;
  }

  public unsafe void reset()
  {
    global::NativeModule.ResetImportNamedPlanes(this.pPtr);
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

  public unsafe NativeImportNamedPlanesHandle(Cnc.Planes.Observable.IImportNamedPlanes* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativeImportNamedPlanesBlock>(p);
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
