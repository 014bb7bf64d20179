/*
 * Holds a native observer pointer in a block made by NewBlock and offers no read access, so it
 * exists only to manage that observer's lifetime. reset hands the block to ResetIconSizeObserver,
 * and either Dispose mode releases it through ReleaseBlock with reset as its callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class IconSizeObserverHandle : IDisposable
{
  private unsafe IconSizeObserverBlock* pPtr;

  public unsafe void reset()
  {
    Module1.ResetIconSizeObserver(this.pPtr);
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

  public unsafe IconSizeObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<IconSizeObserverBlock>(p);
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
