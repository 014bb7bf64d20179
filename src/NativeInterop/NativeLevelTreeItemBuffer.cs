/*
 * Native-layout 64-byte buffer; ReleaseBlock reinterprets a pointer to one as a NativeBlock and
 * passes it to NativeModule.DestroyBlock.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	public struct NativeLevelTreeItemBuffer
	{
		private long m_Data;

		public static unsafe void ReleaseBlock(NativeLevelTreeItemBuffer* block)
		{
			NativeModule.DestroyBlock((NativeBlock*)block);
		}
	}
}
