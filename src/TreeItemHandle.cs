/*
 * Owns a native block that holds an ITreeItem pointer in its first word. GetReference reads that
 * word directly, while op_MemberSelection goes through Module1.Held. reset hands the block to
 * ResetTreeItem, and disposal in either mode releases the block through ReleaseBlock with reset as
 * its callback.
 */
using Cnc.Common.Observable;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class TreeItemHandle : IDisposable
{
  private unsafe TreeItemBlock* pPtr;

  public unsafe ITreeItem* GetReference()
  {
    // Dereferences the block itself, so this read requires a live block.
    ITreeItem* treeItemPtr = *(ITreeItem**)this.pPtr;
    GC.KeepAlive(this);
    return treeItemPtr;
  }

  /// <summary>
  /// Same read as GetReference, for pointer-member style access, but a released block gives null.
  /// </summary>
  [SpecialName]
  public unsafe ITreeItem* op_MemberSelection()
  {
    ITreeItem* treeItemPtr = (ITreeItem*) Module1.Held(this.pPtr);
    GC.KeepAlive(this);
    return treeItemPtr;
  }

  public unsafe void reset()
  {
    Module1.ResetTreeItem(this.pPtr);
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

  public unsafe TreeItemHandle(ITreeItem* p)
  {
    pPtr = Module1.NewBlock<TreeItemBlock>(p);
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
