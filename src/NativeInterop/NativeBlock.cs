/*
 * Describes an opaque 64-byte native block; only its first eight bytes are declared, and
 * destruction goes through the native header routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace NativeInterop
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    public struct NativeBlock
    {
        private long m_Storage;

        public static unsafe void DestroyNative(NativeBlock* block)
        {
            Module1.DestroyHeader((NativeHeader*)block);
        }
    }
}
