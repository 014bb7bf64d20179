/*
 * Owns a native block built by Module1.NewBlock around the observer that the select view model
 * attaches. Disposal hands the block and this handle's reset to ReleaseBlock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativeSelectNamedPlaneObserverHandle : IDisposable
{
  private unsafe NativeInterop.NativeSelectNamedPlaneObserverBlock* pPtr;

  public unsafe void reset()
  {
    global::NativeModule.ResetSelectNamedPlaneObserver(this.pPtr);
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

  public unsafe NativeSelectNamedPlaneObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativeSelectNamedPlaneObserverBlock>(p);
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
