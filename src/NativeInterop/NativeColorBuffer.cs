/*
 * Opaque 64-byte native layout for colour buffer data whose private storage field is never read
 * here; ReleaseBlock destroys an instance in place via DestroyColorBuffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cnc.Common.Observable;
using ZalvoBex.ViewModels.Color;

namespace NativeInterop
{
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  [NativeCppClass]
  [UnsafeValueType]
  public struct NativeColorBuffer
  {
    private long storage;

    [SpecialName]
    public static unsafe void ReleaseBlock(NativeColorBuffer* block)
    {
      Module1.DestroyColorBuffer((NativeColorBufferData*) block);
    }
  }
}
