// Own native blocks: each is a 16-byte holder (a shared_ptr) whose first word is the pointer its handle holds.
using System.Runtime.InteropServices;

namespace NativeInterop
{
    /// <summary>
    /// With Sequential layout, Size = 16 gives each field-less block a sizeof of 16, so a block
    /// pointer steps over whole holders and Module1.NewBlock&lt;T&gt; needs only the type. Because
    /// the structs declare no fields, code reaches the held pointer only by casting the block
    /// pointer, as handles do with *(T**)pPtr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeImportNamedPlanesBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeCoordinateDisplayBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeDebugLevelBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconStateBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlaneAssignmentBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct WorkOffsetDisplayBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlaneTreeItemBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeSelectNamedPlaneBlock { }
    /// <summary>
    /// PlanesGroupHandle keeps its ISelectPlanesGroup pointer in this holder and passes the holder
    /// to NativeModule.ResetPlanesGroup when reset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlanesGroupBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct AxisCombinationBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ChainReferenceBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EntityReferenceBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct MiscellaneousIntegerBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativePlaneSelectionBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconSizeValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct AggregateIconValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CoordinateDisplayValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct DebugLevelValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconStateValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlaneAssignmentValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct WorkOffsetDisplayValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OffsetMethodValueBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathCommentBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathPlaneSelectionBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EditableOffsetMethodBlock { }
    /// <summary>
    /// ToolpathToolPlaneWorkOffsetNativeHandle builds this holder around an
    /// IToolpathToolPlaneWorkOffset pointer, and GetNativeModel and op_MemberSelection read it back
    /// from the first word.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathToolPlaneWorkOffsetBlock { }
    /// <summary>
    /// The type in an observer holder's first word differs from block to block.
    /// PlanesGroupObserverBlock and ToolpathToolPlaneWorkOffsetObserverBlock are built from a
    /// NativeObserver pointer, while WorkOffsetValuesObserverBlock is built from a
    /// WorkOffsetValueNode pointer. Only the owning handle's constructor shows which type is held.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct GroupObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ChainObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ColorCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EntityCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconSizeValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CoordinateValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct DebugLevelValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconStateValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct AssignmentValuesObserverBlock { }
    /// <summary>
    /// WorkOffsetValuesObserverHandle resets this holder through Module1.ResetValuesObserver and
    /// reads it back through Module1.Held rather than by a direct cast.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct WorkOffsetValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct OffsetMethodValuesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconSizeObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct TreeObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ViewModelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeImportNamedPlanesObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CoordinateDisplayObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct DebugLevelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconStateModelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ModelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct WorkOffsetObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeSelectNamedPlaneObserverBlock { }
    /// <summary>
    /// PlanesGroupObserverHandle resets this holder with NativeModule.ResetModelObserver, not with
    /// ResetPlanesGroup.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlanesGroupObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct AxisCombinationObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ChainReferenceObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeViewModelObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EntityReferenceObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct MiscellaneousObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativePlaneSelectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathCommentObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathPlaneSelectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EditableValueObserverBlock { }
    /// <summary>
    /// Reset through NativeModule.ResetToolpathToolPlaneWorkOffsetObserver, a routine named for
    /// this observer kind, unlike the planes-group observer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ToolpathToolPlaneWorkOffsetObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ChainWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ColorWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct TreeItemWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct EntityWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct GroupWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelTreeWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ColorReferenceBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeGroupTreeItemBlock { }
    /// <summary>
    /// PlaneTreeWrappingHandle builds this holder around a NativeGroupTreeItemBuffer pointer and
    /// resets it through Module1.ResetWrappingBlock.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct PlaneTreeWrappingBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ItemCollectionObserverBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct MiscellaneousValuesOptionsBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeLevelTreeItemBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct NativeSelectLevelBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct TreeItemBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct IconSizeBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct GroupTreeItemBlock { }

    // Views of a 64-byte native block, passed to its in-place routines.
    public struct NativeHeader { }
    /// <summary>
    /// These views declare no Size, and an empty C# struct has a sizeof of 1, so they are
    /// meaningful only as pointer targets. Indexing or stepping such a pointer would not move by
    /// the 64 bytes of the native block.
    /// </summary>
    public struct ColorCollectionObserver { }
    public struct NativeChainBufferData { }
    public struct NativeColorBufferData { }

    /// <summary>A native observer: the host model it is attached to and the cookie of that attachment.</summary>
    public unsafe struct NativeObserver
    {
        /// <summary>
        /// PlaneReferenceViewModelCollection hands a pointer to this struct to
        /// Module1.DetachObserver while it is being disposed.
        /// </summary>
        public IObservableModelProxy* Model;
        /// <summary>
        /// Together with Model, this identifies the attachment to undo. With Sequential layout in a
        /// 64-bit process, Model sits at offset 0 and Cookie at offset 8.
        /// </summary>
        public int Cookie;
    }
}

namespace ManagedUI.Interop
{
    // Views of a native observer (NativeObserver) or of a host list model, under the names the code gives them.
    public struct CollectionObserverNative { }
    /// <summary>
    /// The value-node views are the pointer types that values-observer handles wrap. For example,
    /// WorkOffsetValuesObserverHandle takes a WorkOffsetValueNode in its constructor and returns it
    /// from op_MemberSelection.
    /// </summary>
    public struct DebugLevelValueNode { }
    public struct IconStateValueNode { }
    public struct OffsetMethodValueNode { }
    public struct IconSizeValueNode { }
    /// <summary>
    /// Collection-observer views are only cast to and from. PlaneReferenceViewModelCollection casts
    /// the ProxyList.Follow result to CollectionObserverNative*, and later casts what its observer
    /// reports to NativeObserver*, so the code relies on these views naming the same native object.
    /// </summary>
    public struct ChainCollectionObserver { }
    public struct LevelCollectionObserver { }
    public struct CoordinateValueNode { }
    /// <summary>
    /// Like the other views these are empty, so the host lists they stand for are reached only
    /// through pointers handed to native routines.
    /// </summary>
    public struct NativeChainReferenceCollection { }
    public struct NativeColorReferenceCollection { }
    public struct NativeTreeCollection { }
    public struct NativePlaneTreeItemCollection { }
    public struct NativeLevelTreeItemCollection { }
}

// Holders, views of an observer or of a host list, and 64-byte blocks that the code names outside a namespace.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct SummaryTreeItemBlock { }
/// <summary>
/// These are the same 16-byte holder layout as the NativeInterop blocks, declared in the global
/// namespace, so code names them without a NativeInterop qualifier.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct GroupReferenceBlock { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct LevelReferenceBlock { }
public struct PlaneAssignmentValueNode { }
/// <summary>
/// WorkOffsetValuesObserverHandle is built from this pointer type and returns it.
/// </summary>
public struct WorkOffsetValueNode { }
public struct EntityCollectionObserver { }
/// <summary>
/// Buffer and buffer-data views are field-less like the others, so their sizeof is 1 and they are
/// only passed around by pointer.
/// </summary>
public struct NativeGroupReferenceBuffer { }
public struct GroupCollectionObserver { }
public struct NativeLevelReferenceBuffer { }
public struct LevelReferenceCollectionObserver { }
public struct NativeEntityReferenceCollection { }
public struct NativeGroupReferenceCollection { }
public struct NativeEntityBufferData { }
public struct NativeGroupTreeItemState { }
