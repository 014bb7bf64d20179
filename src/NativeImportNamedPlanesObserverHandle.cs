/*
 * Owns a native block built by Module1.NewBlock around the observer returned when the import view
 * model attaches its property observer. Disposal passes the block and this handle's reset to
 * ReleaseBlock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativeImportNamedPlanesObserverHandle : IDisposable
{
  private unsafe NativeInterop.NativeImportNamedPlanesObserverBlock* pPtr;

  public unsafe void reset()
  {
    global::NativeModule.ResetImportNamedPlanesObserver(this.pPtr);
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

  public unsafe NativeImportNamedPlanesObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativeImportNamedPlanesObserverBlock>(p);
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
