/*
 * Keeps a native property observer alive for a colour view model base by storing it in a block
 * from NewBlock. It has no accessors. reset passes the block to ResetNativeViewModelObserver, and
 * either Dispose mode releases it via ReleaseBlock with reset as its callback.
 */
using ManagedUI.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Color;
using NativeInterop;
using System.Windows;

public sealed partial class NativeViewModelObserverHandle : IDisposable
{
  private unsafe NativeViewModelObserverBlock* pPtr;

  public unsafe void reset()
  {
    Module1.ResetNativeViewModelObserver(this.pPtr);
    GC.KeepAlive(this);
  }

  [HandleProcessCorruptedStateExceptions]
  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      // Both branches end in DestroyPointer, since FinalizePointer only forwards to it.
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

  public unsafe NativeViewModelObserverHandle(NativeInterop.NativeObserver* p)
  {
    pPtr = Module1.NewBlock<NativeViewModelObserverBlock>(p);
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
