/*
 * Base view model over a native editable coordinate display. The constructor wraps the model
 * pointer in an owning handle and reads the same address as the observable proxy that derived
 * classes query. It also attaches a native property observer whose callback is
 * RaisePropertyChanged. Derived classes register teardown delegates through
 * RegisterPropertyDestroyer. Disposal runs those delegates once, then disposes the observer handle
 * and last the model handle, and the shown derived overrides do their own cleanup before calling
 * in here.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using Cnc.Planes.Observable;
using static Cnc.Planes.Observable.IPlaneTreeItem;

namespace ManagedUI.Interop
{
    /// <summary>
    /// View Model.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class CoordinateDisplayViewModelBase : IViewModelBase, IDisposable
    {
        #region Error Strings
        public static string IsInvalidPropertyName;
        public static string ErrorSeverity;
        public static string WarningSeverity;
        public static string InformationSeverity;
        #endregion        
        #region Events
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void raise_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the check and
            // the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }


        /// <summary>
        /// Passed as the native property observer's callback in the constructor; each call raises
        /// PropertyChanged with this object as sender.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected virtual void raise_ErrorsChanged(Object sender, DataErrorsChangedEventArgs e)
        {
            var handler = ErrorsChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        public void RaiseErrorsChanged(string propertyName)
        {
            raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
        #region Properties
        public virtual bool HasErrors { get; }
        public bool IsInvalid { get; }
        
        [Browsable(false)]
        public unsafe IEditableCoordinateDisplay* RawNativeModel
        {
            get { return m_spNativeModel.GetNativeDisplay(); }
        }

        protected readonly NativeCoordinateDisplayPtr m_spNativeModel;
        /// <summary>
        /// Same address as the model pointer, viewed as the proxy; derived classes use it to read
        /// values, create host commands and follow lists.
        /// </summary>
        protected unsafe IObservableModelProxy* m_pModelProxy;
        protected bool m_InPropertyDestroyer = false;
        #endregion
        #region Interface
        #region Create/Destroy
        private void Create()
        {
        }
        #endregion
        #region Members
        readonly private CoordinateDisplayObserverHandle m_spModelObserver;
        private bool m_IsDisposed;
        #endregion

        private Action m_PropertyDestroyer = null;

        /// <summary>
        /// Delegate equality compares target and method, so registering the same method of the same
        /// instance twice adds it once. Invocation follows registration order: for a
        /// CoordinateEditor the base constructor adds the EnterKey destroyer, then the editor adds
        /// the AssignValue destroyer.
        /// </summary>
        protected void RegisterPropertyDestroyer(Action destroyer)
        {
            if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                m_PropertyDestroyer += destroyer;
            }
        }
        #endregion
        #region Dispose
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each step sits in a finally, so a throwing destroyer still lets the observer
                // handle and then the model handle be disposed, observer before model.
                try
                {
                    Destroy();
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected unsafe CoordinateDisplayViewModelBase(IEditableCoordinateDisplay* model)
        {
            m_spNativeModel = new NativeCoordinateDisplayPtr(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new CoordinateDisplayObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
            Create();
        }

        private void Destroy()
        {
            if (!m_IsDisposed)
            {
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }
    }
}
