/*
 * Wraps a native planes-group selection model in a managed view model that raises PropertyChanged
 * and ErrorsChanged, and exposes HasErrors and IsInvalid as get-only properties. Construction
 * stores the pointer in an owning handle and reads the same address as an observable proxy. It
 * then attaches RaisePropertyChanged as the native observer callback and keeps the result in an
 * observer handle. Subclasses register destroyer delegates through RegisterPropertyDestroyer.
 * Dispose(true) runs the destroyers once, then disposes the observer handle and finally the model
 * handle, with each step nested in a finally.
 */
namespace ManagedUI.Interop
{
    using System;
 
    [global::System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class PlanesGroupViewModelBase : global::System.IDisposable, IViewModelBase
    {
        public static global::System.String IsInvalidPropertyName;
 
        public static global::System.String ErrorSeverity;
 
        public static global::System.String WarningSeverity;
 
        public static global::System.String InformationSeverity;
 
        /// <summary>
        /// The owning handle for the native model; Dispose(true) releases it last.
        /// </summary>
        protected readonly global::PlanesGroupHandle m_spNativeModel;
 
        /// <summary>
        /// A proxy view of the model pointer, used by subclasses for GetModel and HostLink lookups.
        /// It is not released on its own; the model handle owns the object.
        /// </summary>
        protected unsafe global::IObservableModelProxy* m_pModelProxy;
 
        void OnFinalize()
        {
        }
 
        /// <summary>
        /// The accessors are Synchronized on the instance, so concurrent add and remove calls
        /// cannot overwrite each other's combined delegate.
        /// </summary>
        public virtual event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_PropertyChangedHandler = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(m_PropertyChangedHandler, value);
                global::System.GC.KeepAlive(this);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_PropertyChangedHandler = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(m_PropertyChangedHandler, value);
                global::System.GC.KeepAlive(this);
            }
        }
 
        global::System.ComponentModel.PropertyChangedEventHandler m_PropertyChangedHandler;
 
        [global::System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_PropertyChanged(global::System.Object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A local snapshot, so a concurrent removal between the check and the call cannot
            // leave a null delegate to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler handler = m_PropertyChangedHandler;
            if (handler != null)
                handler(sender, e);
        }
 
        /// <summary>
        /// Wired to the native observer in the constructor. SelectGroupsViewModel-style subclasses
        /// override it to update cached children before this base raises the event.
        /// </summary>
        public virtual void RaisePropertyChanged(global::System.String propertyName)
        {
            raise_PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
 
        /// <summary>
        /// Declared as get-only auto-properties, so they can be set only by a constructor of this
        /// class; both read false unless set there.
        /// </summary>
        public virtual bool HasErrors
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
        }
 
        public virtual event global::System.EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_ErrorsChangedHandler = (global::System.EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs>)global::System.Delegate.Combine(m_ErrorsChangedHandler, value);
                global::System.GC.KeepAlive(this);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_ErrorsChangedHandler = (global::System.EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs>)global::System.Delegate.Remove(m_ErrorsChangedHandler, value);
                global::System.GC.KeepAlive(this);
            }
        }
 
        global::System.EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs> m_ErrorsChangedHandler;
 
        [global::System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_ErrorsChanged(global::System.Object sender, global::System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            global::System.EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs> handler = m_ErrorsChangedHandler;
            if (handler != null)
                handler(sender, e);
        }
 
        /// <summary>
        /// Like HasErrors, this has no setter and takes its value only from this class's
        /// constructor.
        /// </summary>
        public bool IsInvalid
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
        }
 
        [global::System.ComponentModel.Browsable(false)]
        public unsafe global::Cnc.Planes.Observable.ISelectPlanesGroup* RawNativeModel
        {
            get
            {
                // Read from the handle on each access; nothing is cached in the wrapper.
                global::Cnc.Planes.Observable.ISelectPlanesGroup* result = m_spNativeModel.GetPlanesGroup();
                global::System.GC.KeepAlive(this);
                return result;
            }
        }
 
        /// <summary>
        /// Set true by subclass destroyers and never reset in this class. Subclasses pass it to
        /// HostLink calls during teardown.
        /// </summary>
        protected bool m_InPropertyDestroyer;
 
        /// <summary>
        /// Skips a destroyer whose equal delegate (same target and method) is already registered.
        /// Registering A, B, A therefore yields the list A then B, and each runs once in that
        /// order.
        /// </summary>
        protected void RegisterPropertyDestroyer(global::System.Action destroyer)
        {
            if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (System.Action)global::System.Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            global::System.GC.KeepAlive(this);
        }
 
        readonly global::PlanesGroupObserverHandle m_spModelObserver;
 
        bool m_IsDisposed;
 
        global::System.Action m_PropertyDestroyer;
 
        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            // The non-disposing path releases nothing here.
            if (disposing)
            {
                try
                {
                    // Destroyers run before the observer and model handles are disposed, so
                    // notifications and child disposal they trigger happen while both handles
                    // still exist.
                    Destruct();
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
 
        /// <summary>
        /// A second call reruns Dispose(true). Destroyers are skipped thanks to Destruct's flag,
        /// but both handles are disposed again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
 
        public void RaiseErrorsChanged(global::System.String propertyName)
        {
            raise_ErrorsChanged(this, new global::System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The handle and proxy are assigned before the observer is attached. Because
        /// RaisePropertyChanged is virtual, an override can be called during attach, before the
        /// derived constructor's body has run.
        /// </summary>
        protected unsafe PlanesGroupViewModelBase(global::Cnc.Planes.Observable.ISelectPlanesGroup* model)
        {
            m_spNativeModel = new global::PlanesGroupHandle(model);
            // An unchecked pointer reinterpretation; the same address is treated as the
            // planes-group model and as the proxy.
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new global::PlanesGroupObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void Destruct()
        {
            // The flag guards against a second run of the destroyers.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
