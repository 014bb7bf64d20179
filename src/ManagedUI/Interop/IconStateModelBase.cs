/*
 * Base view model that owns a native IconState model and forwards its property notifications. The
 * constructor wraps the model pointer, treats the same address as an IObservableModelProxy, and
 * attaches RaisePropertyChanged to it as the native callback. Editors register cleanup actions
 * through RegisterPropertyDestroyer. Dispose(true) runs those actions once, then disposes the
 * property observer and the model wrapper. The PropertyChanged and ErrorsChanged accessors are
 * synchronized, and each raise takes a snapshot of the handler before calling it.
 */
namespace ManagedUI.Interop
{
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class IconStateModelBase : IViewModelBase, System.IDisposable
    {
        
        public static string IsInvalidPropertyName;
        
        public static string ErrorSeverity;
        
        public static string WarningSeverity;
        
        public static string InformationSeverity;
        
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// Synchronized accessors take a lock on this instance, so simultaneous add and remove
        /// calls cannot overwrite each other's Combine or Remove result.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { _propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(_propertyChanged, value))); System.GC.KeepAlive(this); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { _propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(_propertyChanged, value))); System.GC.KeepAlive(this); } }
        
        [System.Runtime.CompilerServices.SpecialName()]
        protected virtual void raise_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The local snapshot keeps a handler removed on another thread, after the null check,
            // from causing a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = _propertyChanged;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }
        
        /// <summary>
        /// Used as the native property callback in the constructor, so native changes are reported
        /// here by property name.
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
        public unsafe Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* RawNativeModel
        {
            get
            {
                // Reads the model pointer back out of the IconStateNativeHandle created in the
                // constructor.
                Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* result = m_spNativeModel.GetModel();
                System.GC.KeepAlive(this);
                return result;
            }
        }
        
        protected readonly global::IconStateNativeHandle m_spNativeModel;
        
        /// <summary>
        /// The model pointer reinterpreted as a proxy at the same address; it has no wrapper of its
        /// own, so nothing here releases it separately.
        /// </summary>
        protected unsafe global::IObservableModelProxy* m_pModelProxy;
        
        /// <summary>
        /// Set by derived editors' destroyers before they clear their command fields.
        /// </summary>
        protected bool m_InPropertyDestroyer;
        
        private System.Action m_PropertyDestroyer;
        
        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            // Delegates are equal when their target and method match, so a repeat registration of
            // the same instance method is ignored. On the first registration, Combine(null,
            // destroyer) returns destroyer itself.
            if (((m_PropertyDestroyer == null) 
                        || (System.Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)))
            {
                m_PropertyDestroyer = ((System.Action)(System.Delegate.Combine(m_PropertyDestroyer, destroyer)));
            }
            System.GC.KeepAlive(this);
        }
        
        private readonly global::IconStateModelObserver m_spModelObserver;
        
        private bool m_IsDisposed;
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Destroyers run while the observer and model wrappers are still intact, so
                    // their PropertyChanged calls still reach listeners. The finally blocks keep
                    // the observer and model disposals running even if an earlier step throws.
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
            // Virtual dispatch runs the most derived override first, such as
            // IconStateEditorBase's, which calls down to this one.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        protected unsafe IconStateModelBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* model)
        {
            m_spNativeModel = new global::IconStateNativeHandle(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            // Must run after m_pModelProxy is assigned, because that proxy is the object being
            // observed.
            m_spModelObserver = new global::IconStateModelObserver(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyViewModel()
        {
            // Guarded by the flag, so a second Dispose skips the destroyers; when none are
            // registered, ?.Invoke is a no-op.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
