/*
 * Base for view models over a native editable offset method. The constructor wraps the model
 * pointer in an owning handle, reuses the same address as an observable proxy, and attaches a
 * property observer that forwards native property names to RaisePropertyChanged. Subclasses
 * register destroyer delegates while they are constructed, and disposal invokes them once before
 * releasing the observer and the native handle.
 */
#pragma warning disable 0105
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;
using NativeInterop;

namespace ManagedUI.Interop {
    [TypeConverter(typeof(ExpandableObjectConverter))] 
    public partial class   EditableValueViewModelBase : IViewModelBase, IDisposable 
    {
        public static string IsInvalidPropertyName;
        
        public static string ErrorSeverity;
        
        public static string WarningSeverity;
        
        public static string InformationSeverity;
        
        private  PropertyChangedEventHandler  m_PropertyChangedHandler ;
        
        private  EventHandler< DataErrorsChangedEventArgs >  m_ErrorsChangedHandler ;
        
        /// <summary>
        /// Owned handle to the native editable offset method. It is disposed last, after the view
        /// model's properties are destroyed and the observer is released.
        /// </summary>
        protected   readonly  EditableOffsetMethodHandle m_spNativeModel  ; 
        
        /// <summary>
        /// Same address as the model pointer, reinterpreted as the proxy interface; it has no
        /// handle of its own, so its lifetime follows m_spNativeModel.
        /// </summary>
        protected  unsafe IObservableModelProxy* m_pModelProxy ; 
        
        /// <summary>
        /// Set to true by each subclass destroyer before it clears its property.
        /// </summary>
        protected   bool m_InPropertyDestroyer  ; 
        
        private   readonly EditableValueObserverHandle m_spModelObserver ; 
        
        private   bool m_IsDisposed ; 
        
        private   Action m_PropertyDestroyer ; 
        
        public virtual  event  PropertyChangedEventHandler  PropertyChanged  {
            // Synchronized locks the instance, so concurrent subscribers cannot lose each other's
            // handlers in the read, combine and write.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_PropertyChangedHandler = (( PropertyChangedEventHandler)Delegate.Combine(m_PropertyChangedHandler, value)); GC.KeepAlive(this);
                
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_PropertyChangedHandler = (( PropertyChangedEventHandler)Delegate.Remove(m_PropertyChangedHandler, value)); GC.KeepAlive(this);
                
            }
        }
        
        [SpecialName]
        protected virtual void raise_PropertyChanged( Object sender,  PropertyChangedEventArgs e ) {
            // Copies the field first, so a remove on another thread between the null check and the
            // call cannot leave a null delegate to invoke.
            var eventHandler = m_PropertyChangedHandler;
            if (eventHandler != null)  eventHandler( sender,  e ); 
        }
        
        public virtual void RaisePropertyChanged( System.String propertyName ) {
            raise_PropertyChanged(  this,  new PropertyChangedEventArgs(propertyName) ); 
        }
        
        /// <summary>
        /// Getter-only with no initializer, so it is false here unless a derived override supplies
        /// a value.
        /// </summary>
        public virtual bool HasErrors {
            get;
        }
        
        public virtual  event  EventHandler< DataErrorsChangedEventArgs >  ErrorsChanged  {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_ErrorsChangedHandler = (( EventHandler< DataErrorsChangedEventArgs >)Delegate.Combine(m_ErrorsChangedHandler, value)); GC.KeepAlive(this);
                
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_ErrorsChangedHandler = (( EventHandler< DataErrorsChangedEventArgs >)Delegate.Remove(m_ErrorsChangedHandler, value)); GC.KeepAlive(this);
                
            }
        }
        
        [SpecialName]
        protected virtual void raise_ErrorsChanged( Object sender,  DataErrorsChangedEventArgs e ) {
            var eventHandler = m_ErrorsChangedHandler;
            if (eventHandler != null)  eventHandler( sender,  e ); 
        }
        
        public void RaiseErrorsChanged( System.String propertyName ) {
            raise_ErrorsChanged(  this,  new DataErrorsChangedEventArgs(propertyName) ); 
        }
        
        /// <summary>
        /// Never assigned, so it always reads false.
        /// </summary>
        public bool IsInvalid {
            get;
        }
        
        [Browsable(false)] 
        public unsafe  IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* RawNativeModel {
            get {
                IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* result = m_spNativeModel.GetNativeModel(); 
                GC.KeepAlive(this); 
                return result;
            }
        }
        
        /// <summary>
        /// Appends destroyer unless an equal delegate is already in the chain. Delegates compare by
        /// target and method, so registering the same method on the same instance twice still runs
        /// it once. Invocation follows registration order, so base-class destroyers run before
        /// derived ones.
        /// </summary>
        protected void RegisterPropertyDestroyer(  Action destroyer ) {
            if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1) {
                m_PropertyDestroyer = (( Action)Delegate.Combine(m_PropertyDestroyer, destroyer));
            }
            GC.KeepAlive(this); 
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view model is torn down before the observer and native handle are disposed. Nested
                // finally blocks run all three even when one throws.
                try
                {
                    DestroyViewModel();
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
        
        public void Dispose() {
            Dispose(true); 
            GC.SuppressFinalize(this); 
            GC.KeepAlive(this); 
        }
        
        ~EditableValueViewModelBase() {
            Dispose(false);
        }

        /// <summary>
        /// The observer is attached last because AttachPropertyObserver uses m_pModelProxy, which
        /// must already be set; RaisePropertyChanged is virtual, so overrides receive the forwarded
        /// names.
        /// </summary>
        protected unsafe EditableValueViewModelBase(IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* model)
        {
            m_spNativeModel = new EditableOffsetMethodHandle(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new EditableValueObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyViewModel()
        {
            // The flag is set only after the destroyers return, so if one throws it stays false
            // and a later Dispose runs every destroyer again.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
