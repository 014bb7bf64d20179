/*
 * Owns a native block whose first word holds an IColorReference pointer, created by NewBlock in
 * the constructor. GetReference and op_MemberSelection both read that word, reset hands the block
 * to ResetColorReference, and both Dispose modes release it through ReleaseBlock with reset as its
 * callback.
 */
using ManagedUI.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class ColorReferenceHandle : IDisposable
{
  private unsafe ColorReferenceBlock* pPtr;

  public unsafe IColorReference* GetReference()
  {
    IColorReference* colorReferencePtr = *(IColorReference**)this.pPtr;
    GC.KeepAlive(this);
    return colorReferencePtr;
  }

  [SpecialName]
  public unsafe IColorReference* op_MemberSelection()
  {
    // Reads the block directly rather than through Module1.Held, so the block must still be
    // allocated when this runs.
    IColorReference* colorReferencePtr = *(IColorReference**)this.pPtr;
    GC.KeepAlive(this);
    return colorReferencePtr;
  }

  public unsafe void reset()
  {
    Module1.ResetColorReference(this.pPtr);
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

  public unsafe ColorReferenceHandle(IColorReference* p)
  {
    pPtr = Module1.NewBlock<ColorReferenceBlock>(p);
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
