// Own native blocks: each is a 16-byte holder (a shared_ptr) whose first word is the pointer its handle holds.
using System.Runtime.InteropServices;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock01 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock03 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock04 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock05 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock06 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock07 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock08 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock09 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock10 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock12 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock15 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock25 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock26 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock41 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock42 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock43 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock45 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock46 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock47 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock48 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock49 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock50 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock53 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock54 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock55 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock56 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock58 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock59 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock60 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock61 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock68 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock69 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock72 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock76 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock79 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock80 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock81 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock82 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock83 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock84 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock85 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock86 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock89 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock91 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock92 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock93 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock94 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock95 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock96 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock97 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock98 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock99 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock102 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock103 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock106 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock107 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock110 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock113 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock114 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock115 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock116 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock118 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock119 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock120 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock121 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock122 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock123 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock124 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OpaqueBlock162 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeGroupTreeItem { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlaneTreeWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ItemCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct MiscellaneousValuesOptionsBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeLevelTreeItem { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeSelectLevel { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeTreeItemBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeIconSizeBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct TreeItemBlock { }

    // Views of a 64-byte native block, passed to its in-place routines.
    public struct NativeHeader { }
    public struct NativeColorCollection { }
    public struct NativeChainBufferData { }
    public struct NativeColorBufferData { }

    /// <summary>A native observer: the host model it is attached to and the cookie of that attachment.</summary>
    public unsafe struct NativeObserver
    {
        public IObservableModelProxy* Model;
        public int Cookie;
    }
}

namespace ManagedUI.Interop
{
    // Views of a native observer (NativeObserver) or of a host list model, under the names the code gives them.
    public struct CollectionObserverNative { }
    public struct DebugLevelValueNode { }
    public struct IconStateValueNode { }
    public struct NativeCollectionEntry { }
    public struct ValueObserverNative { }
    public struct ElementPointerB { }
    public struct LevelCollectionObserver { }
    public struct NativeCollectionItem { }
    public struct NativeChainReferenceCollection { }
    public struct NativeColorReferenceCollection { }
    public struct NativeTreeCollection { }
    public struct NativePlaneTreeItemCollection { }
    public struct NativeLevelTreeItemCollection { }
}

// Holders, views of an observer or of a host list, and 64-byte blocks that the code names outside a namespace.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct SummaryTreeItemBlock { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct GroupReferenceBlock { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelReferenceBlock { }
public struct PlaneAssignmentValueNode { }
public struct WorkOffsetValueNode { }
public struct EntityCollectionObserver { }
public struct NativeGroupReferenceBuffer { }
public struct GroupCollectionObserver { }
public struct NativeLevelReferenceBuffer { }
public struct LevelReferenceCollectionObserver { }
public struct NativeEntityReferenceCollection { }
public struct NativeGroupReferenceCollection { }
public struct NativeEntityBufferData { }
public struct NativeGroupTreeItemState { }
