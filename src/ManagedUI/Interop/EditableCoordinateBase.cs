/*
 * Abstract view model for an editable coordinate-display value that mirrors native state into
 * managed properties. The constructor builds the EnterKey and Delete host commands on the model
 * proxy and reads the initial Value. It then creates the StandardValues and RecentValues
 * collections and follows the two native lists with callbacks that route into OnValuesChanged.
 * Derived classes decide, through AddCollectionValue and RemoveCollectionValue, how a native value
 * block becomes a collection entry.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Input;
using Cnc.Planes.Observable;
using static Cnc.Planes.Observable.IPlaneTreeItem;
using ZalvoBex.ViewModels.Planes;
using NativeInterop;

namespace ManagedUI.Interop
{
    /// <summary>
    /// View Model
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class EditableCoordinateBase : CoordinateDisplayViewModelBase, IDisposable
    {
        #region Commands
        private ICommand m_EnterKeyCommand;
        [DisplayName("EnterKeyCommand")]
        [Category("EditableValue")]
        public ICommand EnterKeyCommand
        {
            get { return m_EnterKeyCommand; }
        }
        /// <summary>
        /// Registered as a property destroyer in the constructor, so the base runs it once during
        /// disposal. The field is cleared before the notification, and the old command is disposed
        /// only if it implements IDisposable.
        /// </summary>
        private void DestroyEnterKeyCommandProperty()
        {
            m_InPropertyDestroyer = true;
            var oldValue = m_EnterKeyCommand;
            m_EnterKeyCommand = null;
            RaisePropertyChanged("EnterKeyCommand");
            if (oldValue is IDisposable)
            {
                ((IDisposable)oldValue).Dispose();
            }
        }
        private ICommand m_DeleteCommand;
        [DisplayName("DeleteCommand")]
        [Category("EditableValue")]
        public ICommand DeleteCommand
        {
            get { return m_DeleteCommand; }
        }
        #endregion
        #region Properties
        private PlaneTreeItemViewModel.CoordinateDisplay m_Value;
        [Category("EditableValue")]
        public virtual PlaneTreeItemViewModel.CoordinateDisplay Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        [Category("EditableValue")]
        public bool IsEnabled { get; set; }
        [Category("EditableValue")]
        public bool IsReadOnly { get; set; }
        [Category("EditableValue")]
        public bool IsHardLocked { get; set; }
        [Category("EditableValue")]
        public bool IsSoftLocked { get; set; }
        [Category("EditableValue")]
        public bool HasSyntaxError { get; set; }
        [Category("EditableValue")]
        public bool HasValue { get; set; }
        /// <summary>
        /// Changed only through OnValuesChanged. The constructor lambdas read the property at each
        /// callback, so assigning a new collection later redirects further native updates to the
        /// new instance.
        /// </summary>
        private ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> m_StandardValues;
        [Category("EditableValue")]
        public ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> StandardValues
        {
            get { return m_StandardValues; }
            set { m_StandardValues = value; }
        }
        [Category("EditableValue")]
        public bool UseRecentValues { get; set; }
        [Category("EditableValue")]
        public bool CanRemoveRecentValues { get; set; }
        private ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> m_RecentValues;
        [Category("EditableValue")]
        public ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> RecentValues
        {
            get { return m_RecentValues; }
            set    { m_RecentValues = value; }
        }

        protected virtual string DebuggerDisplay
        {
            get
            {
                // Shows the enum's ToString inside braces; an undefined numeric value such as 7
                // shows as {7}.
                return "{" + Value.ToString() + "}";
            }
        }
        #endregion        
        #region Members
        private bool m_IsDisposed;
        private readonly CoordinateValuesObserverHandle m_spStandardValuesObserver;
        private readonly CoordinateValuesObserverHandle m_spRecentValuesObserver;
        #endregion
        #region Interface
        #region Create/Destroy
        private void Create()
        {
        }

        /// <summary>
        /// Each observer is detached through its raw pointer, then its handle is reset so it holds
        /// no stale pointer.
        /// </summary>
        unsafe private void Destroy()
        {            
            NativeMethods.DetachValuesObserver(m_spStandardValuesObserver.op_MemberSelection());
            m_spStandardValuesObserver.reset();
            NativeMethods.DetachValuesObserver(m_spRecentValuesObserver.op_MemberSelection());
            m_spRecentValuesObserver.reset();
            
            // The detach calls above run on every call; only this flag assignment is guarded.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
            
        }
        #endregion        
        #endregion
        #region Collection helpers
        /// <summary>
        /// spValue is the address of a stack copy of the native item pointer and is valid only
        /// during the call, so implementations must read it immediately.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> collection, CoordinateDisplayValueBlock* spValue);
        protected abstract unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> collection, CoordinateDisplayValueBlock* spValue);
        #endregion
        
        #region Dispose
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Observers are detached first, then the base model, then the observer
                    // handles, so no observer outlives the model it watches.
                    Destroy();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            // Each handle dispose sits in its own finally, so a failure in base
                            // disposal still leaves both list observer handles disposed.
                            m_spRecentValuesObserver.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                m_spStandardValuesObserver.Dispose();
                            }
                            finally
                            {
                            }
                        }
                    }
                } } else  try
            {
            }
            finally
            {
                // The non-disposing path skips detaching and handle disposal and only forwards
                // false, for which the root base does nothing.
                base.Dispose(false);
            }
        }
        #endregion

        protected unsafe EditableCoordinateBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableCoordinateDisplay* model)
            : base(model)
        {
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // The native value is converted to int and then cast, so the enum's numeric values
            // must match the native ones. Through the virtual setter, the value lands in a derived
            // override's storage when there is one.
            Value = (ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.CoordinateDisplay)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.CoordinateDisplay>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.CoordinateDisplay>();
            // The collections must exist before this point because the lambdas read them on each
            // callback. The returned native node is wrapped so that Destroy can detach it later.
            m_spStandardValuesObserver = new CoordinateValuesObserverHandle((ManagedUI.Interop.CoordinateValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new CoordinateValuesObserverHandle((ManagedUI.Interop.CoordinateValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
            Create();
        }

        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.CoordinateDisplay> values, System.IntPtr item, bool added)
        {
            // &item is the address of this method's own parameter, so the block pointer handed on
            // is valid only until the hook returns; added chooses insertion or removal.
            if (added)
            {
                AddCollectionValue(values, (NativeInterop.CoordinateDisplayValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.CoordinateDisplayValueBlock*)&item);
            }
        }
    }
}
