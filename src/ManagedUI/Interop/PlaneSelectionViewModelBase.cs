/*
 * Wraps a native plane-selection model pointer in a managed view model that raises PropertyChanged
 * and ErrorsChanged. The constructor puts the pointer in an owning handle and reads the same
 * address as an observable proxy. It then passes RaisePropertyChanged to
 * Module1.AttachPropertyObserver as the callback and keeps the result in a second handle.
 * Subclasses register per-property destroyers with RegisterPropertyDestroyer. Dispose(true) runs
 * those destroyers once, then disposes the observer handle and then the model handle, each in a
 * finally so a throwing step does not skip the later ones.
 */
namespace ManagedUI.Interop
{
    using System;
 
    [global::System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class PlaneSelectionViewModelBase : global::System.IDisposable, IViewModelBase
    {
        public static global::System.String IsInvalidPropertyName;
 
        public static global::System.String ErrorSeverity;
 
        public static global::System.String WarningSeverity;
 
        public static global::System.String InformationSeverity;
 
        /// <summary>
        /// Owns the native model; Dispose(true) disposes it last, after the destroyers and the
        /// observer handle have been handled.
        /// </summary>
        protected readonly global::NativePlaneSelectionHandle m_spNativeModel;
 
        /// <summary>
        /// The same address as the model, read as a proxy; subclasses query it with GetModel and
        /// pass it to HostCommand.Create. Dispose does not release it separately, because ownership
        /// stays with m_spNativeModel.
        /// </summary>
        protected unsafe global::IObservableModelProxy* m_pModelProxy;
 
        void OnFinalize()
        {
        }
 
        /// <summary>
        /// Add and remove are Synchronized, which locks on the instance, so concurrent subscribers
        /// cannot lose each other's handler. Delegate.Combine and Remove build a new delegate
        /// instead of changing the old one.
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
            // Reads the field once into a local, so a handler removed on another thread after the
            // null check cannot turn the call into a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler handler = m_PropertyChangedHandler;
            if (handler != null)
                handler(sender, e);
        }
 
        /// <summary>
        /// This is the callback handed to the native observer in the constructor, so native
        /// property changes arrive here. It is virtual, so a subclass can update cached state
        /// before listeners are notified.
        /// </summary>
        public virtual void RaisePropertyChanged(global::System.String propertyName)
        {
            raise_PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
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
 
        public void RaiseErrorsChanged(global::System.String propertyName)
        {
            raise_ErrorsChanged(this, new global::System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }
 
        [global::System.ComponentModel.Browsable(false)]
        public unsafe global::IPlaneSelection* RawNativeModel
        {
            get
            {
                // Fetched from the handle on every read rather than cached in this class.
                global::IPlaneSelection* result = m_spNativeModel.GetPlaneSelection();
                global::System.GC.KeepAlive(this);
                return result;
            }
        }
 
        /// <summary>
        /// Subclass destroyers set this before clearing a property. Nothing in this class resets
        /// it, so it stays true once any destroyer has run.
        /// </summary>
        protected bool m_InPropertyDestroyer;
 
        /// <summary>
        /// Appends the destroyer only if an equal delegate is not already in the invocation list.
        /// Delegate equality compares target and method, so for the same instance, registering
        /// DestroyA, DestroyB, DestroyA leaves [DestroyA, DestroyB], and Destruct runs each once in
        /// that order.
        /// </summary>
        protected void RegisterPropertyDestroyer(global::System.Action destroyer)
        {
            if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (System.Action)global::System.Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            global::System.GC.KeepAlive(this);
        }
 
        readonly global::NativePlaneSelectionObserverHandle m_spModelObserver;
 
        bool m_IsDisposed;
 
        global::System.Action m_PropertyDestroyer;
 
        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            // With disposing false, this method releases nothing.
            if (disposing)
            {
                try
                {
                    // Destroyers run first, before either native handle is disposed, so a
                    // destroyer that raises PropertyChanged or disposes a child does so while the
                    // observer and model still exist.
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
        /// Each call reruns Dispose(true). Destruct's flag keeps the destroyers from running a
        /// second time, but both handles' Dispose are called again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The handle and proxy are set before AttachPropertyObserver is called.
        /// RaisePropertyChanged is virtual, so a notification delivered during attach would reach a
        /// subclass override before that subclass's constructor body has run.
        /// </summary>
        protected unsafe PlaneSelectionViewModelBase(IPlaneSelection* model)
        {
            m_spNativeModel = new global::NativePlaneSelectionHandle(model);
            // A plain pointer reinterpretation with no check: one address serves as both the
            // plane-selection model and the proxy.
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new global::NativePlaneSelectionObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void Destruct()
        {
            // The flag limits the destroyers to one run per instance, even when Dispose(true) is
            // called repeatedly.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
