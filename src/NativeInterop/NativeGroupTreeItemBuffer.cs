/*
 * Reserves 64 bytes of native-layout storage and lets native code initialize them in place as
 * group tree item state.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    [NativeCppClass]
    public struct NativeGroupTreeItemBuffer
    {
        private long storage;
        [SpecialName]
        public static unsafe void InitializeNativeLayout(NativeGroupTreeItemBuffer* buffer) => global::NativeModule.InitializeGroupTreeItemState((global::NativeGroupTreeItemState*) buffer);
    }
}
