/*
 * Base for the tool plane work offset view model. The constructor wraps the native model in an
 * owning handle, reuses the same address as an observable proxy and attaches an observer that
 * forwards native property names to RaisePropertyChanged. Subclasses register destroyer delegates
 * for their child view models, and disposal runs them once before releasing the observer and the
 * handle.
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
    public partial class   ToolpathToolPlaneWorkOffsetViewModelBase : IViewModelBase, IDisposable 
    {
        public static string IsInvalidPropertyName;
        
        public static string ErrorSeverity;
        
        public static string WarningSeverity;
        
        public static string InformationSeverity;
        
        private  PropertyChangedEventHandler  m_PropertyChangedHandler ;
        
        private  EventHandler< DataErrorsChangedEventArgs >  m_ErrorsChangedHandler ;
        
        /// <summary>
        /// Owning handle for the native work offset model; RawNativeModel and the proxy below both
        /// depend on it staying alive.
        /// </summary>
        protected   readonly  ToolpathToolPlaneWorkOffsetNativeHandle m_spNativeModel  ; 
        
        /// <summary>
        /// Reinterprets the model address as the proxy interface; it is not released separately, so
        /// it is valid only while m_spNativeModel holds the model.
        /// </summary>
        protected  unsafe IObservableModelProxy* m_pModelProxy ; 
        
        protected   bool m_InPropertyDestroyer  ; 
        
        /// <summary>
        /// Subscription that feeds native property changes into RaisePropertyChanged; it is
        /// disposed before the native handle.
        /// </summary>
        private   readonly ToolpathToolPlaneWorkOffsetObserver m_spModelObserver ; 
        
        private   bool m_IsDisposed ; 
        
        private   Action m_PropertyDestroyer ; 
        
        public virtual  event  PropertyChangedEventHandler  PropertyChanged  {
            // Synchronized locks this instance during the combine, so concurrent adds and removes
            // do not overwrite each other.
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
            // Local copy guards against the handler being removed between the null check and the
            // call.
            var eventHandler = m_PropertyChangedHandler;
            if (eventHandler != null)  eventHandler( sender,  e ); 
        }
        
        public virtual void RaisePropertyChanged( System.String propertyName ) {
            raise_PropertyChanged(  this,  new PropertyChangedEventArgs(propertyName) ); 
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
        
        [Browsable(false)] 
        public unsafe  IToolpathToolPlaneWorkOffset* RawNativeModel {
            get {
                // Reads the model through the handle; after disposal the handle's block has been
                // released.
                IToolpathToolPlaneWorkOffset* result = m_spNativeModel.GetNativeModel(); 
                GC.KeepAlive(this); 
                return result;
            }
        }
        
        /// <summary>
        /// Adds destroyer to the chain only if an equal delegate is not already there, so
        /// duplicates run once. With SetWorkOffsetBy registered first and WorkOffset second, they
        /// are destroyed in that order.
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
            // On the finalizer path nothing is released here.
            if (disposing)
            {
                // Order: the view model is torn down first, then the observer, then the native model
                // handle. Each step runs in a finally, so a throw in one step does not skip the
                // steps after it.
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
        
        /// <summary>
        /// GC.SuppressFinalize in Dispose() stops this from running after explicit disposal.
        /// </summary>
        ~ToolpathToolPlaneWorkOffsetViewModelBase() {
            Dispose(false);
        }

        /// <summary>
        /// The handle is created first, then the proxy is set, then the observer is attached to
        /// that proxy; the observer line must follow the proxy assignment.
        /// </summary>
        protected unsafe ToolpathToolPlaneWorkOffsetViewModelBase(IToolpathToolPlaneWorkOffset* model)
        {
            m_spNativeModel = new ToolpathToolPlaneWorkOffsetNativeHandle(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new ToolpathToolPlaneWorkOffsetObserver(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        }

        private void DestroyViewModel()
        {
            // Marked disposed only after the destroyers return, so a throwing destroyer leaves the
            // flag false and a later Dispose reruns all of them.
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
