/*
 * Owns a native block that Module1.NewBlock builds around a plane selection observer, and releases
 * it through ReleaseBlock with this handle's reset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class NativePlaneSelectionObserverHandle : IDisposable
{
  private unsafe NativeInterop.NativePlaneSelectionObserverBlock* pPtr;

  public unsafe void reset()
  {
    NativeModule.ResetPlaneSelectionObserver(this.pPtr);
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

  public unsafe NativePlaneSelectionObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<NativeInterop.NativePlaneSelectionObserverBlock>(p);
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
