/*
 * Holds the native property observer created for a tree item view model base inside a NewBlock
 * block, with no read access. reset passes the block to ResetTreeObserver, and both Dispose modes
 * release it through ReleaseBlock with reset as its callback.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cnc.Common.Observable;
using ZalvoBex.ViewModels.Color;
using ZalvoBex.ViewModels.Common;
using ZalvoBex.ViewModels.Planes;
using NativeInterop;

public sealed partial class TreeObserverHandle : IDisposable
{
  private unsafe TreeObserverBlock* pPtr;

  public unsafe void reset()
  {
    Module1.ResetTreeObserver(this.pPtr);
    GC.KeepAlive(this);
  }

  [HandleProcessCorruptedStateExceptions]
  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      // Both branches reach DestroyPointer; FinalizePointer only forwards to it.
      this.DestroyPointer();
    }
    else
    {
      this.FinalizePointer();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
    GC.KeepAlive(this);
  }

  public unsafe TreeObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<TreeObserverBlock>(p);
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
