/*
 * Owns a native block whose first word is an ITreeItem.IEditableIconSize pointer. Both accessors
 * read that word with no null check, and reset passes the block to ResetIconSize. Disposal in
 * either mode releases the block via ReleaseBlock, which is given reset to run.
 */
using Cnc.Common.Observable;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class IconSizeHandle : IDisposable
{
  private unsafe IconSizeBlock* pPtr;

  public unsafe ITreeItem.IEditableIconSize* GetReference()
  {
    // GC.KeepAlive after the read keeps this handle reachable until the pointer has been taken out
    // of the block.
    ITreeItem.IEditableIconSize* editableIconSizePtr = *(ITreeItem.IEditableIconSize**)this.pPtr;
    GC.KeepAlive(this);
    return editableIconSizePtr;
  }

  [SpecialName]
  public unsafe ITreeItem.IEditableIconSize* op_MemberSelection()
  {
    ITreeItem.IEditableIconSize* editableIconSizePtr = *(ITreeItem.IEditableIconSize**)this.pPtr;
    GC.KeepAlive(this);
    return editableIconSizePtr;
  }

  public unsafe void reset()
  {
    Module1.ResetIconSize(this.pPtr);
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

  public unsafe IconSizeHandle(ITreeItem.IEditableIconSize* p)
  {
    pPtr = Module1.NewBlock<IconSizeBlock>(p);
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
