// Native helper functions: allocation, the blocks' store and reset routines, and the observers that
// join a managed callback to a host model.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Every handle here stores one pointer in the first word of a 16-byte holder, and these helpers
/// manage that word. The pointer is a host model, an observer from NewObserver, or a 64-byte
/// wrapping buffer from NewWrapping. Each kind has its own Reset routine: ResetModelBlock,
/// ResetObserverBlock or ResetWrappingBlock. Each clears the word after it acts, so calling it
/// again does nothing. The many small named functions at the end only forward to one of these
/// helpers.
/// </summary>
public static unsafe class Module1
{
    /// <summary>Allocates a 16-byte holder, stores p in its first word, and frees it again if that throws.</summary>
    public static TBlock* NewBlock<TBlock>(void* p) where TBlock : unmanaged
    {
        // @new zero-fills, so the first word stays null until Store writes p. For example,
        // NewBlock<DebugLevelObserverBlock>(p) yields 16 zero bytes whose first word is then set
        // to p.
        TBlock* block = (TBlock*)@new(16ul);
        bool constructed = false;
        TBlock* created;
        try
        {
            // A null allocation is returned as null without calling Store.
            created = (block != null) ? Store(block, p) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // The block is freed only when Store threw. On success the caller owns it and
                // later frees it through ReleaseBlock.
                delete(block, 16ul);
            }
        }
        return created;
    }

    /// <summary>Stores p into the holder's first word.</summary>
    public static TBlock* Store<TBlock>(TBlock* block, void* p) where TBlock : unmanaged
    {
        *(void**)block = p;
        // Returning the block lets each Construct routine pass it on as its own result.
        return block;
    }

    /// <summary>The pointer that the block holds in its first word; a released (null) block holds none.</summary>
    public static void* Held(void* block) => block != null ? *(void**)block : null;

    /// <summary>Drops the held pointer; the host owns its models. A released block: nothing.</summary>
    public static void ResetModelBlock(void* block)
    {
        // Only the first word is cleared. The model it pointed to stays with the host and is not
        // freed.
        if (block != null)
        {
            *(void**)block = null;
        }
    }

    /// <summary>Detaches the held observer if it is still attached, frees it, and drops it. A released block: nothing.</summary>
    public static void ResetObserverBlock(void* block)
    {
        NativeInterop.NativeObserver* observer = (NativeInterop.NativeObserver*)Held(block);
        if (observer != null)
        {
            // The detach comes first, so the host model drops this observer's cookie before the
            // observer's memory is freed.
            DetachObserver(observer);
            // The observer was allocated by @new, which uses NativeMemory.AllocZeroed, so
            // NativeMemory.Free is the matching release.
            NativeMemory.Free(observer);
            *(void**)block = null;
        }
    }

    /// <summary>Destroys the held 64-byte wrapping block in place, frees it, and drops it. A released block: nothing.</summary>
    public static void ResetWrappingBlock(void* block)
    {
        void* buffer = Held(block);
        if (buffer != null)
        {
            // The GCHandle stored in the buffer is released before the buffer's memory is freed.
            DestroyBuffer(buffer);
            NativeMemory.Free(buffer);
            *(void**)block = null;
        }
    }

    /// <summary>A 64-byte block whose first word keeps the wrapping delegate for the native side.</summary>
    public static TBuffer* NewWrapping<TBuffer>(Delegate wrapping) where TBuffer : unmanaged
    {
        // The 64 bytes are zeroed and only the first word is set here.
        TBuffer* buffer = (TBuffer*)@new(64ul);
        *(IntPtr*)buffer = GCHandle.ToIntPtr(GCHandle.Alloc(wrapping));
        return buffer;
    }

    /// <summary>The 64-byte blocks' in-place destructor: releases the wrapping that the block keeps.</summary>
    public static void DestroyBuffer(void* buffer)
    {
        IntPtr wrapping = *(IntPtr*)buffer;
        // A zero word means the handle was already freed or never set, so a second call does
        // nothing.
        if (wrapping != IntPtr.Zero)
        {
            GCHandle.FromIntPtr(wrapping).Free();
            *(IntPtr*)buffer = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Attach returns an int cookie for the subscription. NewObserver keeps the cookie with its
    /// model so DetachObserver can end that subscription later.
    /// </summary>
    public static NativeInterop.NativeObserver* AttachPropertyObserver(IObservableModelProxy* model, Action<string> propertyChanged) =>
        NewObserver(model, model->Attach(propertyChanged));

    /// <summary>
    /// Uses the same scheme as AttachPropertyObserver, but for changes to the model's item list.
    /// </summary>
    public static NativeInterop.NativeObserver* AttachItemsObserver(IObservableModelProxy* model, ItemsChangedHandler itemsChanged) =>
        NewObserver(model, model->Attach(itemsChanged));

    private static NativeInterop.NativeObserver* NewObserver(IObservableModelProxy* model, int cookie)
    {
        // The observer memory is zeroed and sized to NativeObserver. It is freed later by
        // ResetObserverBlock with NativeMemory.Free.
        NativeInterop.NativeObserver* observer = (NativeInterop.NativeObserver*)@new((ulong)sizeof(NativeInterop.NativeObserver));
        observer->Model = model;
        observer->Cookie = cookie;
        return observer;
    }

    /// <summary>Detaches the observer from its host model; it stays allocated. Null or detached: nothing.</summary>
    public static void DetachObserver(NativeInterop.NativeObserver* observer)
    {
        // A null Model marks an observer that is already detached. Clearing Model after Detach
        // makes a repeated call do nothing.
        if (observer != null && observer->Model != null)
        {
            observer->Model->Detach(observer->Cookie);
            observer->Model = null;
        }
    }

    /// <summary>A host value as T; a value never set is default(T).</summary>
    public static T ToValue<T>(object value) => value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T));

    /// <summary>The "Value" of the item model held in the first word of spValue, as the enum TEnum.</summary>
    public static TEnum HeldValue<TEnum>(void* spValue) where TEnum : struct, Enum =>
        (TEnum)Enum.ToObject(typeof(TEnum), ToValue<int>((*(IObservableModelProxy**)spValue)->GetValue("Value")));

    /// <summary>
    /// A handle's release routine: resets the block through the handle's own reset, frees it, and
    /// drops it. Nothing happens when the block is already gone.
    /// </summary>
    public static void ReleaseBlock<TBlock>(ref TBlock* block, Action reset) where TBlock : unmanaged
    {
        // A null block means the handle was already released, so a repeated Dispose does nothing.
        if (block != null)
        {
            // Reset runs while the block is still allocated, because each handle's reset reads
            // through the same field that block refers to.
            reset?.Invoke();
            // The size 16 matches NewBlock. delete ignores it and frees with NativeMemory.Free.
            delete(block, 16ul);
            // Because block is passed by ref, this nulls the handle's own pPtr field.
            block = null;
        }
    }

    // The functions that the handles and view models call by name.
    public static void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)size);
    /// <summary>
    /// The size argument is not used. NativeMemory.Free needs only the pointer.
    /// </summary>
    public static void delete(void* p, ulong size) => NativeMemory.Free(p);
    /// <summary>
    /// Each Construct routine stores its buffer or target pointer in the wrapping block's first
    /// word and returns the block.
    /// </summary>
    public static NativeInterop.ChainWrappingBlock* ConstructChainWrapper(NativeInterop.ChainWrappingBlock* block, NativeInterop.NativeChainBuffer* buffer) => Store(block, buffer);
    public static NativeInterop.TreeItemWrappingBlock* ConstructWrapping(NativeInterop.TreeItemWrappingBlock* block, NativeInterop.NativeBlock* native) => Store(block, native);
    public static NativeInterop.LevelTreeWrappingBlock* ConstructWrapping(NativeInterop.LevelTreeWrappingBlock* block, NativeInterop.NativeLevelTreeItemBuffer* target) => Store(block, target);
    public static NativeInterop.ColorWrappingBlock* ConstructColorWrapper(NativeInterop.ColorWrappingBlock* block, NativeInterop.NativeColorBuffer* buffer) => Store(block, buffer);
    public static NativeInterop.EntityWrappingBlock* ConstructWrapping(NativeInterop.EntityWrappingBlock* block, NativeInterop.NativeEntityBuffer* buffer) => Store(block, buffer);
    public static NativeInterop.GroupWrappingBlock* ConstructWrapping(NativeInterop.GroupWrappingBlock* block, global::NativeGroupReferenceBuffer* buffer) => Store(block, buffer);
    public static NativeInterop.LevelWrappingBlock* ConstructWrapping(NativeInterop.LevelWrappingBlock* block, global::NativeLevelReferenceBuffer* buffer) => Store(block, buffer);
    /// <summary>
    /// Each Destroy routine is DestroyBuffer: it frees the GCHandle held in the first word and
    /// leaves the memory allocated.
    /// </summary>
    public static void DestroyHeader(NativeInterop.NativeHeader* block) => DestroyBuffer(block);
    public static void DestroyChainBuffer(NativeInterop.NativeChainBufferData* block) => DestroyBuffer(block);
    public static void DestroyColorBuffer(NativeInterop.NativeColorBufferData* block) => DestroyBuffer(block);
    public static void DestroyEntityBuffer(global::NativeEntityBufferData* block) => DestroyBuffer(block);
    /// <summary>
    /// Each Detach routine reads the node pointer as a NativeObserver and detaches it through the
    /// Model and Cookie at that address. The memory is not freed.
    /// </summary>
    public static void DetachCollectionObserver(ManagedUI.Interop.LevelCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(ManagedUI.Interop.CollectionObserverNative* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(ManagedUI.Interop.IconSizeValueNode* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(Cnc.Common.Observable.ITreeItem* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(ManagedUI.Interop.ChainCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(NativeInterop.ColorCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(global::EntityCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(global::GroupCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(global::LevelReferenceCollectionObserver* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachCollectionObserver(void* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(global::PlaneAssignmentValueNode* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(ManagedUI.Interop.DebugLevelValueNode* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(ManagedUI.Interop.IconStateValueNode* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(ManagedUI.Interop.OffsetMethodValueNode* observer) => DetachObserver((NativeInterop.NativeObserver*)observer);
    /// <summary>
    /// The Reset routines forward by block kind. Observer blocks detach and free the observer.
    /// Wrapping blocks destroy and free their 64-byte buffer. Model blocks only drop the pointer.
    /// </summary>
    public static void ResetChainObserver(NativeInterop.ChainObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetChainWrapper(NativeInterop.ChainWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetCollectionObserver(NativeInterop.LevelCollectionObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetCollectionObserver(NativeInterop.NativeCollectionObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetEntityReference(NativeInterop.EntityReferenceBlock* block) => ResetModelBlock(block);
    public static void ResetModelObserver(NativeInterop.ChainReferenceObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetChainReference(NativeInterop.ChainReferenceBlock* block) => ResetModelBlock(block);
    public static void ResetEntityReferenceObserver(NativeInterop.EntityReferenceObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.IconSizeValuesObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetWrapping(NativeInterop.LevelTreeWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetWrapping(NativeInterop.TreeItemWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetNativeViewModelObserver(void* block) => ResetObserverBlock(block);
    public static void ResetColorWrapper(void* block) => ResetWrappingBlock(block);
    public static void ResetColorCollectionObserver(void* block) => ResetObserverBlock(block);
    public static void ResetColorReference(void* block) => ResetModelBlock(block);
    public static void ResetTreeObserver(void* block) => ResetObserverBlock(block);
    public static void ResetIconSizeObserver(void* block) => ResetObserverBlock(block);
    public static void ResetIconSize(void* block) => ResetModelBlock(block);
    public static void ResetTreeItem(void* block) => ResetModelBlock(block);
    /// <summary>
    /// The entity, group and level wrapping blocks release their 64-byte buffers the same way, and
    /// their observer blocks free their observers.
    /// </summary>
    public static void ResetWrapping(NativeInterop.EntityWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetCollectionObserver(NativeInterop.EntityCollectionObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetWrapping(NativeInterop.GroupWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetCollectionObserver(NativeInterop.GroupObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetWrapping(NativeInterop.LevelWrappingBlock* block) => ResetWrappingBlock(block);
    public static void ResetCollectionObserver(NativeInterop.LevelObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetModelObserver(NativeInterop.ModelObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.AssignmentValuesObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetModelObserver(NativeInterop.WorkOffsetObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.WorkOffsetValuesObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.DebugLevelValuesObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetModelObserver(NativeInterop.IconStateModelObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.IconStateValuesObserverBlock* block) => ResetObserverBlock(block);
    /// <summary>
    /// These native-model blocks only drop the pointer, so the host's models survive handle
    /// disposal.
    /// </summary>
    public static void ResetNativeModel(NativeInterop.IconStateBlock* block) => ResetModelBlock(block);
    public static void ResetNativeModel(NativeInterop.WorkOffsetDisplayBlock* block) => ResetModelBlock(block);
    public static void ResetNativeModel(NativeInterop.PlaneAssignmentBlock* block) => ResetModelBlock(block);
    public static void ResetEditableValueObserver(NativeInterop.EditableValueObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetValuesObserver(NativeInterop.OffsetMethodValuesObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetNativeModel(NativeInterop.EditableOffsetMethodBlock* block) => ResetModelBlock(block);
    public static void ResetModelObserver(NativeInterop.AxisCombinationObserverBlock* block) => ResetObserverBlock(block);
    public static void ResetNativeModel(NativeInterop.AxisCombinationBlock* block) => ResetModelBlock(block);
}

/// <summary>
/// Holds further forwarding routines of the same three kinds, plus two that act on a buffer in
/// place.
/// </summary>
public static unsafe class NativeModule
{
    /// <summary>
    /// Releases only the GCHandle in the block's first word. The block's memory stays allocated.
    /// </summary>
    public static void DestroyBlock(NativeInterop.NativeBlock* block) => Module1.DestroyBuffer(block);
    /// <summary>
    /// Detaches and frees the held observer and clears the word. The 16-byte holder itself is left
    /// to ReleaseBlock.
    /// </summary>
    public static void DeleteObserver(NativeInterop.ViewModelObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetSelectLevel(NativeInterop.NativeSelectLevelBlock* block) => Module1.ResetModelBlock(block);
    /// <summary>
    /// Zeroes exactly 64 bytes, so state must span at least that much.
    /// </summary>
    public static void InitializeGroupTreeItemState(global::NativeGroupTreeItemState* state) => NativeMemory.Clear(state, 64);
    public static void ResetImportNamedPlanes(NativeInterop.NativeImportNamedPlanesBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetImportNamedPlanesObserver(NativeInterop.NativeImportNamedPlanesObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetMiscellaneousInteger(NativeInterop.MiscellaneousIntegerBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetMiscellaneousObserver(NativeInterop.MiscellaneousObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetModelObserver(NativeInterop.PlanesGroupObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetPlaneSelection(NativeInterop.NativePlaneSelectionBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetPlaneSelectionObserver(NativeInterop.NativePlaneSelectionObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetPlanesGroup(NativeInterop.PlanesGroupBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetSelectNamedPlane(NativeInterop.NativeSelectNamedPlaneBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetSelectNamedPlaneObserver(NativeInterop.NativeSelectNamedPlaneObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetToolpathCommentModel(NativeInterop.ToolpathCommentBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetToolpathCommentObserver(NativeInterop.ToolpathCommentObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetToolpathPlaneSelectionModel(NativeInterop.ToolpathPlaneSelectionBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetToolpathPlaneSelectionObserver(NativeInterop.ToolpathPlaneSelectionObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetToolpathToolPlaneWorkOffsetModel(NativeInterop.ToolpathToolPlaneWorkOffsetBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetToolpathToolPlaneWorkOffsetObserver(NativeInterop.ToolpathToolPlaneWorkOffsetObserverBlock* block) => Module1.ResetObserverBlock(block);
}

/// <summary>
/// Holds forwarding routines for coordinate, work offset and debug level blocks, following the same
/// three kinds.
/// </summary>
public static unsafe class NativeMethods
{
    public static void DetachValuesObserver(ManagedUI.Interop.CoordinateValueNode* observer) => Module1.DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void DetachValuesObserver(global::WorkOffsetValueNode* observer) => Module1.DetachObserver((NativeInterop.NativeObserver*)observer);
    public static void ResetCoordinateValuesObserver(NativeInterop.CoordinateValuesObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetCoordinateDisplay(NativeInterop.NativeCoordinateDisplayBlock* block) => Module1.ResetModelBlock(block);
    public static void ResetDebugLevel(NativeInterop.NativeDebugLevelBlock* block) => Module1.ResetModelBlock(block);
    /// <summary>
    /// DebugLevelObserverHandle.reset uses this routine, so Dispose on that handle detaches and
    /// frees its observer before the holder is freed.
    /// </summary>
    public static void ResetDebugLevelObserver(NativeInterop.DebugLevelObserverBlock* block) => Module1.ResetObserverBlock(block);
    public static void ResetCoordinateDisplayObserver(NativeInterop.CoordinateDisplayObserverBlock* block) => Module1.ResetObserverBlock(block);
}
