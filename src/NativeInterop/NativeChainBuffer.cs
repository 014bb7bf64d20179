/*
 * Opaque 64-byte native layout whose contents are not exposed as fields; ReleaseBlock destroys an
 * instance in place through Module1.DestroyChainBuffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;

namespace NativeInterop
{
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  [NativeCppClass]
  [UnsafeValueType]
  public struct NativeChainBuffer
  {
    private long storage;

    [SpecialName]
    public static unsafe void ReleaseBlock(NativeChainBuffer* block)
    {
      Module1.DestroyChainBuffer((NativeChainBufferData*) block);
    }
  }
}
