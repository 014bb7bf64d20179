/*
 * Bridges a native observable model to .NET binding. The constructor wraps the model pointer in a
 * handle, keeps the same pointer as a proxy, and attaches a property observer that forwards native
 * change notifications to RaisePropertyChanged. Derived view models register destroyer delegates
 * for their child objects, and Dispose(true) runs them once, then disposes the model observer and
 * finally the model handle. PropertyChanged and ErrorsChanged keep their handlers in private
 * fields with synchronized add and remove.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ObservableViewModel : IViewModelBase, IDisposable
    {
        #region ------------ Methods ------------

        /// <summary>
        /// Raises the 'PropertyChanged' event.
        /// </summary>
        protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The handler is copied to a local before the null check, so a concurrent remove
            // cannot leave it null between the check and the call.
            PropertyChangedEventHandler handler = this.m_PropertyChangedEventHandler;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
            this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual bool HasErrors
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        /// <summary>
        /// Raises the 'ErrorsChanged' event.
        /// </summary>
        protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs args)
        {
            EventHandler<DataErrorsChangedEventArgs> handler = this.m_ErrorsChangedEventHandler;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public bool IsInvalid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        [Browsable(false)]
        public unsafe Cnc.Common.Observable.ITreeItem.IEditableIconSize* RawNativeModel
        {
            get
            {
                // Taken from the handle rather than from m_pModelProxy, though both start as the
                // same pointer.
                Cnc.Common.Observable.ITreeItem.IEditableIconSize* result = this.m_spNativeModel.GetReference();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Adds the specified destroyer to the property destroyers.
        /// </summary>
        /// <param name="destroyer">The destroyer.</param>
        protected void RegisterPropertyDestroyer(Action destroyer)
        {
            // Duplicates are skipped: a delegate equal to one already in the invocation list (same
            // target and method) is not added again, so registering the same destroyer twice
            // leaves one entry.
            if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (Action)Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            GC.KeepAlive(this);
        }

        #region ---- Overrides ----

        #region ---- IDisposable ----

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released at this level.
            if (disposing)
            {
                try
                {
                    // Destroyers run first while the model handles are still alive, then the model
                    // observer, then the model handle; each later step sits in a finally so it
                    // runs even if an earlier one throws.
                    this.DestroyPropertyViewModels();
                }
                finally
                {
                    try
                    {
                        this.m_spModelObserver.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            this.m_spNativeModel.Dispose();
                        }
                        finally
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #endregion

        #endregion

        #region ------------- Fields -------------

        /// <summary>
        /// Property name for 'IsInvalid'
        /// </summary>
        public static string IsInvalidPropertyName;

        public static string ErrorSeverity;

        public static string WarningSeverity;

        public static string InformationSeverity;

        /// <summary>
        /// Same address as the model handed to the constructor, viewed as a proxy; derived classes
        /// use it to look up commands, values and child models by name.
        /// </summary>
        protected unsafe IObservableModelProxy* m_pModelProxy;

        private bool m_IsDisposed;

        /// <summary>
        /// Set to true by each destroyer while it clears its property.
        /// </summary>
        protected bool m_InPropertyDestroyer;

        private readonly IconSizeObserverHandle m_spModelObserver;

        protected readonly IconSizeHandle m_spNativeModel;

        private PropertyChangedEventHandler m_PropertyChangedEventHandler;

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks on this instance for add and remove, so concurrent subscriptions
            // do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_PropertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Combine(this.m_PropertyChangedEventHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_PropertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Remove(this.m_PropertyChangedEventHandler, value);
                GC.KeepAlive(this);
            }
        }

        private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChangedEventHandler;

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ErrorsChangedEventHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(this.m_ErrorsChangedEventHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ErrorsChangedEventHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(this.m_ErrorsChangedEventHandler, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Multicast delegate of registered destroyers, invoked in registration order.
        /// </summary>
        private Action m_PropertyDestroyer;

        #endregion ------- Fields -------

        protected unsafe ObservableViewModel(Cnc.Common.Observable.ITreeItem.IEditableIconSize* model)
        {
            m_spNativeModel = new IconSizeHandle(model);
            // The model pointer is reinterpreted as a proxy pointer; no separate proxy object is
            // created.
            m_pModelProxy = (IObservableModelProxy*)model;
            // Native property notifications arrive through RaisePropertyChanged; the returned
            // observer is owned by the handle and released on disposal.
            m_spModelObserver = new IconSizeObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyPropertyViewModels()
        {
            if (!m_IsDisposed)
            {
                // m_IsDisposed makes this run once, so a second Dispose skips the destroyers; with
                // none registered, the null-conditional call does nothing.
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
