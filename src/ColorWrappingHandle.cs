/*
 * Allocates and builds a 16-byte native wrapping block around a NativeColorBuffer pointer, and
 * exposes the buffer pointer stored in the block's first word. On disposal the block is released
 * through ReleaseBlock with reset as its callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Color;
using NativeInterop;

public sealed partial class ColorWrappingHandle : IDisposable
{
  private unsafe ColorWrappingBlock* pPtr;

  public unsafe ColorWrappingHandle(NativeColorBuffer* buffer)
  {
    // The block is raw 16-byte memory that ConstructColorWrapper initializes in place; if that
    // call throws, the finally frees the allocation so it does not leak.
    ColorWrappingBlock* block = (ColorWrappingBlock*) Module1.@new(16UL);
    bool constructed = false;
    ColorWrappingBlock* wrapping;
    try
    {
      // A null allocation skips construction and leaves pPtr null.
      if (block != null)
        wrapping = Module1.ConstructColorWrapper(block, buffer);
      else
        wrapping = null;
      constructed = true;
    }
    finally
    {
      if (!constructed)
        Module1.delete(block, 16UL);
    }
    this.pPtr = wrapping;
  }

  public unsafe NativeColorBuffer* GetValue()
  {
    NativeColorBuffer* bufferPtr = *(NativeColorBuffer**)this.pPtr;
    GC.KeepAlive(this);
    return bufferPtr;
  }

  public unsafe void reset()
  {
    Module1.ResetColorWrapper(this.pPtr);
    GC.KeepAlive(this);
  }

  [HandleProcessCorruptedStateExceptions]
  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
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

  private unsafe void DestroyPointer()
  {
    Module1.ReleaseBlock(ref pPtr, reset);
  }

  private void FinalizePointer()
  {
    DestroyPointer();
  }
}
