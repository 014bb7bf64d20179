using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Color;
using NativeInterop;

public sealed partial class ColorCollectionObserverHandle : System.IDisposable
{
  private unsafe ColorCollectionObserverBlock* pPtr;

  public unsafe ColorCollectionObserver* GetValue()
  {
    // The first word of the block is the collection observer pointer; no reference is added.
    ColorCollectionObserver* result = *(ColorCollectionObserver**)this.pPtr;
    System.GC.KeepAlive(this);
    return result;
  }

  /// <summary>
  /// Same read as GetValue, for pointer-member style access, but a released block gives null.
  /// </summary>
  [SpecialName]
  public unsafe ColorCollectionObserver* op_MemberSelection()
  {
    ColorCollectionObserver* result = (ColorCollectionObserver*) Module1.Held(this.pPtr);
    System.GC.KeepAlive(this);
    return result;
  }

  public unsafe void reset()
  {
    // Detaches and frees the collection observer; later reads return whatever the reset leaves in the block.
    Module1.ResetColorCollectionObserver(this.pPtr);
    System.GC.KeepAlive(this);
  }

  /// <summary>
  /// Disposing and finalizing take separate native release paths.
  /// </summary>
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
    System.GC.SuppressFinalize(this);
    System.GC.KeepAlive(this);
  }

  public unsafe ColorCollectionObserverHandle(ColorCollectionObserver* p)
  {
    pPtr = Module1.NewBlock<ColorCollectionObserverBlock>(p);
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
