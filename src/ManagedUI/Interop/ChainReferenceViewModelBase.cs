/*
 * Wraps native chain objects for managed code. Each small sealed handle class owns a pointer to a
 * native block and reads the pointer stored at the start of that block. On disposal it passes the
 * block to a release routine along with its own reset method. ChainReferenceViewModelBase keeps
 * the native model in a ChainReferenceHandle and registers RaisePropertyChanged as the callback of
 * a property observer attached to that model, held in a ChainReferenceObserverHandle. Its Dispose
 * runs the property destroyer once, then releases the observer and then the model, and
 * ChainReferenceViewModel adds its own flag before deferring to the base.
 */
using ManagedUI.Interop;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class ChainReferenceHandle : IDisposable {
    /// <summary>
    /// Block created by NewBlock in the constructor; its first pointer-sized field holds the
    /// IChainReference* that both accessors return.
    /// </summary>
    private unsafe ChainReferenceBlock* pPtr;
    /// <summary>
    /// Reinterprets the start of the block as an IChainReference* slot and reads it; KeepAlive
    /// stops this handle from being collected or finalized before the read completes.
    /// </summary>
    public unsafe IChainReference* GetChainReference() {
        IChainReference* result;
        result = *(IChainReference**)pPtr;
        System.GC.KeepAlive(this);
        return result;
    }
    [SpecialName]
    public unsafe IChainReference* op_MemberSelection() {
        IChainReference* result;
        result = *(IChainReference**)pPtr;
        System.GC.KeepAlive(this);
        return result;
    }
    public unsafe void reset() {
        Module1.ResetChainReference(pPtr);
        System.GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeNative();
        } else {
            FinalizeNative();
        }
    }
    /// <summary>
    /// SuppressFinalize follows the release so the runtime does not also finalize this object after
    /// the block has been handed back.
    /// </summary>
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The pointer p is stored through NewBlock and is reached afterwards only through the block's
    /// first field.
    /// </summary>
    public unsafe ChainReferenceHandle(IChainReference* p)
    {
        pPtr = Module1.NewBlock<ChainReferenceBlock>(p);
    }

    private unsafe void DisposeNative()
    {
        // pPtr is passed by reference so ReleaseBlock can update the field itself; reset is handed
        // over as a delegate bound to this instance.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeNative()
    {
        DisposeNative();
    }
}
public sealed partial class ChainReferenceObserverHandle : IDisposable {
    private unsafe ChainReferenceObserverBlock* pPtr;
    public unsafe void reset() {
        Module1.ResetModelObserver(pPtr);
        System.GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeNative();
        } else {
            FinalizeNative();
        }
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Same pattern as ChainReferenceHandle, holding a NativeObserver* in a
    /// ChainReferenceObserverBlock, but this handle exposes no accessor for the held pointer.
    /// </summary>
    public unsafe ChainReferenceObserverHandle(NativeInterop.NativeObserver* p)
    {
        pPtr = Module1.NewBlock<ChainReferenceObserverBlock>(p);
    }

    private unsafe void DisposeNative()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeNative()
    {
        DisposeNative();
    }
}
namespace ManagedUI.Interop {
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ChainReferenceViewModelBase : IViewModelBase, IDisposable {
        public static string IsInvalidPropertyName;
        public static string ErrorSeverity;
        public static string WarningSeverity;
        public static string InformationSeverity;
        /// <summary>
        /// Backing delegates for the two events; they change only inside Synchronized accessors and
        /// are read once into a local before invocation.
        /// </summary>
        private PropertyChangedEventHandler m_PropertyChanged;
        private EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> m_ErrorsChanged;
        protected readonly ChainReferenceHandle m_spNativeModel;
        protected unsafe IObservableModelProxy* m_pModelProxy;
        protected bool m_InPropertyDestroyer;
        private readonly ChainReferenceObserverHandle m_spModelObserver;
        private bool m_IsDisposed;
        private System.Action m_PropertyDestroyer;
        private void FinalizeViewModel() {
        }
        public virtual event PropertyChangedEventHandler PropertyChanged {
            // Synchronized on an instance accessor locks this object, so concurrent add and remove
            // calls cannot lose a subscriber while Combine or Remove builds the new delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_PropertyChanged = (PropertyChangedEventHandler)System.Delegate.Combine(m_PropertyChanged, value);
                System.GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_PropertyChanged = (PropertyChangedEventHandler)System.Delegate.Remove(m_PropertyChanged, value);
                System.GC.KeepAlive(this);
            }
        }
        [SpecialName]
        protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Copying to a local means a remove that runs between the null check and the call
            // cannot make the invocation hit null.
            PropertyChangedEventHandler handler = m_PropertyChanged;
            if (handler != null) {
                handler.Invoke(sender, e);
            }
        }
        public virtual void RaisePropertyChanged(string propertyName) {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public virtual event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_ErrorsChanged = (EventHandler<System.ComponentModel.DataErrorsChangedEventArgs>)System.Delegate.Combine(m_ErrorsChanged, value);
                System.GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_ErrorsChanged = (EventHandler<System.ComponentModel.DataErrorsChangedEventArgs>)System.Delegate.Remove(m_ErrorsChanged, value);
                System.GC.KeepAlive(this);
            }
        }
        [SpecialName]
        protected virtual void raise_ErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e) {
            System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> handler = m_ErrorsChanged;
            if (handler != null) {
                handler.Invoke(sender, e);
            }
        }
        public void RaiseErrorsChanged(string propertyName) {
            raise_ErrorsChanged(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Browsable(false) hides this raw pointer from property grids, which otherwise expand the
        /// view model through ExpandableObjectConverter.
        /// </summary>
        [Browsable(false)]
        public unsafe IChainReference* RawNativeModel {
            get {
                IChainReference* result;
                result = m_spNativeModel.GetChainReference();
                System.GC.KeepAlive(this);
                return result;
            }
        }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                    DestroyViewModel();
                } finally {
                    try {
                        // The observer goes before the model handle, so it is released while the
                        // model it was attached to is still held.
                        m_spModelObserver.Dispose();
                    } finally {
                        m_spNativeModel.Dispose();
                    }
                }
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The handle is created before the observer is attached, and the model's address is
        /// reinterpreted as an IObservableModelProxy*, so both views of the object must share that
        /// address.
        /// </summary>
        protected unsafe ChainReferenceViewModelBase(IChainReference* model)
        {
            m_spNativeModel = new ChainReferenceHandle(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            // RaisePropertyChanged is the callback, and the returned observer pointer is owned by
            // m_spModelObserver, which Dispose releases before the model.
            m_spModelObserver = new ChainReferenceObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyViewModel()
        {
            // The flag lets repeated Dispose calls run the destroyer at most once; a null
            // m_PropertyDestroyer is skipped, but the flag is still set.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
namespace ZalvoBex.ViewModels.Chaining {
    public partial class ChainReferenceViewModel : ManagedUI.Interop.ChainReferenceViewModelBase {
        /// <summary>
        /// Private to this class and separate from the base class's m_IsDisposed, which guards
        /// DestroyViewModel.
        /// </summary>
        private bool m_IsDisposed;
        private void ReleaseChainReference() {
            if (!m_IsDisposed) {
                m_IsDisposed = true;
            }
        }
        private void FinalizeChainReference() {
        }
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // The flag is set inside try so base.Dispose(true) in finally runs on every call,
            // including repeats; the base's own flag keeps the destroyer from running twice.
            if (disposing) {
                try {
                    if (!m_IsDisposed) {
                        m_IsDisposed = true;
                    }
                } finally {
                    base.Dispose(true);
                }
            } else {
                // With disposing false there is no derived work, and base.Dispose(false) releases
                // nothing in the base class either.
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

        public unsafe ChainReferenceViewModel(IChainReference* model)
            : base(model)
        {
        }
    }
}
public sealed partial class ChainWrappingHandle : IDisposable {
    private unsafe ChainWrappingBlock* pPtr;
    /// <summary>
    /// Allocates 16 bytes and constructs the wrapper in place over buffer; if the allocation
    /// returns null, construction is skipped and pPtr is left null.
    /// </summary>
    public unsafe ChainWrappingHandle(NativeChainBuffer* buffer) {
        ChainWrappingBlock* block;
        ChainWrappingBlock* wrapping;
        block = (ChainWrappingBlock*)Module1.@new(16ul);
        try {
            if (block != null) {
                wrapping = Module1.ConstructChainWrapper(block, buffer);
            } else {
                wrapping = null;
            }
            pPtr = wrapping;
        } catch {
            Module1.delete(block, 16ul);
            throw;
        }
    }
    public unsafe NativeChainBuffer* GetChainPointer() {
        NativeChainBuffer* result;
        // Requires a non-null pPtr; reads the buffer pointer stored in the first field of the
        // constructed block.
        result = *(NativeChainBuffer**)pPtr;
        System.GC.KeepAlive(this);
        return result;
    }
    public unsafe void reset() {
        Module1.ResetChainWrapper(pPtr);
        System.GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeNative();
        } else {
            FinalizeNative();
        }
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }

    private unsafe void DisposeNative()
    {
        // Same release path as the other handles, with this class's reset passed as the delegate.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeNative()
    {
        DisposeNative();
    }
}
public sealed partial class ChainObserverHandle : IDisposable {
    private unsafe ChainObserverBlock* pPtr;
    /// <summary>
    /// GetValue reads the block's first field directly, while op_MemberSelection obtains its
    /// pointer through Module1.Held instead.
    /// </summary>
    public unsafe ManagedUI.Interop.ChainCollectionObserver* GetValue() {
        ManagedUI.Interop.ChainCollectionObserver* result;
        result = *(ManagedUI.Interop.ChainCollectionObserver**)pPtr;
        System.GC.KeepAlive(this);
        return result;
    }
    [SpecialName]
    public unsafe ManagedUI.Interop.ChainCollectionObserver* op_MemberSelection() {
        ManagedUI.Interop.ChainCollectionObserver* result;
        result = (ManagedUI.Interop.ChainCollectionObserver*)Module1.Held(pPtr);
        System.GC.KeepAlive(this);
        return result;
    }
    public unsafe void reset() {
        Module1.ResetChainObserver(pPtr);
        System.GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeNative();
        } else {
            FinalizeNative();
        }
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }

    public unsafe ChainObserverHandle(ManagedUI.Interop.ChainCollectionObserver* p)
    {
        // The observer pointer p is stored in a new ChainObserverBlock and reached afterwards only
        // through GetValue or op_MemberSelection.
        pPtr = Module1.NewBlock<ChainObserverBlock>(p);
    }

    private unsafe void DisposeNative()
    {
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void FinalizeNative()
    {
        DisposeNative();
    }
}
