/*
 * Base view model that holds a native DebugLevel model and relays its notifications. The
 * constructor wraps the model pointer, reuses the same address as an IObservableModelProxy, and
 * attaches RaisePropertyChanged as the native property callback. Derived classes register teardown
 * actions with RegisterPropertyDestroyer. Dispose(true) runs those actions once, then disposes the
 * property observer and finally the model wrapper. PropertyChanged and ErrorsChanged use
 * synchronized add and remove, and each raise copies the handler before calling it.
 */
namespace ManagedUI.Interop
{
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class DebugLevelModelBase : IViewModelBase, System.IDisposable
    {
        
        public static string IsInvalidPropertyName;
        
        public static string ErrorSeverity;
        
        public static string WarningSeverity;
        
        public static string InformationSeverity;
        
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// MethodImplOptions.Synchronized locks on this instance for add and remove, so concurrent
        /// subscriptions cannot lose a handler during Combine or Remove.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { _propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(_propertyChanged, value))); System.GC.KeepAlive(this); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { _propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(_propertyChanged, value))); System.GC.KeepAlive(this); } }
        
        [System.Runtime.CompilerServices.SpecialName()]
        protected virtual void raise_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Copying the field to a local means that a handler removed on another thread after
            // the null check cannot turn the call into a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = _propertyChanged;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }
        
        /// <summary>
        /// This is also the callback handed to AttachPropertyObserver, so native property changes
        /// arrive here as property names.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        private System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> _errorsChanged;
        
        public virtual bool HasErrors
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
        }
        
        public virtual event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { _errorsChanged = ((System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs>)(System.Delegate.Combine(_errorsChanged, value))); System.GC.KeepAlive(this); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { _errorsChanged = ((System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs>)(System.Delegate.Remove(_errorsChanged, value))); System.GC.KeepAlive(this); } }
        
        [System.Runtime.CompilerServices.SpecialName()]
        protected virtual void raise_ErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> handler = _errorsChanged;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }
        
        public void RaiseErrorsChanged(string propertyName)
        {
            raise_ErrorsChanged(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }
        
        public bool IsInvalid
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
        }
        
        [System.ComponentModel.Browsable(false)]
        public unsafe Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* RawNativeModel
        {
            get
            {
                // Delegates to the wrapper that was built from the constructor's model pointer.
                Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* result = m_spNativeModel.GetNativeDebugLevel();
                System.GC.KeepAlive(this);
                return result;
            }
        }
        
        protected readonly global::NativeDebugLevelPtr m_spNativeModel;
        
        /// <summary>
        /// Holds the same address as the model pointer, reinterpreted with no adjustment. It is not
        /// wrapped, so nothing here releases it separately.
        /// </summary>
        protected unsafe global::IObservableModelProxy* m_pModelProxy;
        
        /// <summary>
        /// Set by the property destroyers in derived editors before they clear their command
        /// fields.
        /// </summary>
        protected bool m_InPropertyDestroyer;
        
        private System.Action m_PropertyDestroyer;
        
        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            // Delegate equality compares target and method, so registering the same instance
            // method twice adds it only once. On the first call, Combine(null, destroyer) simply
            // returns destroyer.
            if (((m_PropertyDestroyer == null) 
                        || (System.Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)))
            {
                m_PropertyDestroyer = ((System.Action)(System.Delegate.Combine(m_PropertyDestroyer, destroyer)));
            }
            System.GC.KeepAlive(this);
        }
        
        private readonly global::DebugLevelObserverHandle m_spModelObserver;
        
        private bool m_IsDisposed;
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // DestroyViewModel runs first, so the destroyers can still raise
                    // PropertyChanged before the observer and model wrappers are disposed. Each
                    // later step sits in a finally block, so it runs even if an earlier one
                    // throws.
                    this.DestroyViewModel();
                }
                finally
                {
                    try
                    {
                        m_spModelObserver.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            m_spNativeModel.Dispose();
                        }
                        finally
                        {
                        }
                    }
                }
            }
        }
        
        public void Dispose()
        {
            // Virtual dispatch starts at the most derived override, for example DebugLevelEditor,
            // which chains down through DebugLevelEditorBase to here.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        protected unsafe DebugLevelModelBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* model)
        {
            m_spNativeModel = new global::NativeDebugLevelPtr(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            // Must come after m_pModelProxy is assigned, because the proxy pointer is what gets
            // observed.
            m_spModelObserver = new global::DebugLevelObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyViewModel()
        {
            // The flag makes a second Dispose skip the destroyers, so each registered destroyer
            // runs at most once; with none registered, ?.Invoke does nothing.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
