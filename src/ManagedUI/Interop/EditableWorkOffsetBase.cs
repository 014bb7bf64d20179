/*
 * Abstract view model for an editable work-offset value that keeps managed properties in step with
 * a native model. The constructor creates the EnterKey and Delete host commands, reads the
 * starting Value as an int, and sets up empty StandardValues and RecentValues collections. It then
 * subscribes to both native lists, sending each change through OnValuesChanged to the abstract add
 * and remove hooks that derived editors implement.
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
    public abstract class EditableWorkOffsetBase : WorkOffsetViewModelBase, IDisposable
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
        /// Runs once through the base's destroyer pass, which the constructor enrols it in. Nulling
        /// the field before the notification lets listeners see no command; the old one is disposed
        /// only when it implements IDisposable.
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
        private PlaneTreeItemViewModel.WorkOffsetDisplay m_Value;
        [Category("EditableValue")]
        public virtual PlaneTreeItemViewModel.WorkOffsetDisplay Value
        {
            // Both accessors only touch m_Value; an override such as WorkOffsetEditor's
            // auto-property bypasses this field entirely.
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
        /// The list-change lambdas fetch StandardValues on every callback, so assigning another
        /// collection here after construction redirects further native updates to it.
        /// </summary>
        private ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> m_StandardValues;
        [Category("EditableValue")]
        public ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> StandardValues
        {
            get { return m_StandardValues; }
            set { m_StandardValues = value; }
        }
        [Category("EditableValue")]
        public bool UseRecentValues { get; set; }
        [Category("EditableValue")]
        public bool CanRemoveRecentValues { get; set; }
        private ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> m_RecentValues;
        [Category("EditableValue")]
        public ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> RecentValues
        {
            get { return m_RecentValues; }
            set    { m_RecentValues = value; }
        }

        protected virtual string DebuggerDisplay
        {
            get
            {
                // Renders the enum text in braces; a number with no named member, such as 7,
                // appears as {7}.
                return "{" + Value.ToString() + "}";
            }
        }
        #endregion        
        #region Members
        private bool m_IsDisposed;
        private readonly WorkOffsetValuesObserverHandle m_spStandardValuesObserver;
        private readonly WorkOffsetValuesObserverHandle m_spRecentValuesObserver;
        #endregion
        #region Interface
        #region Create/Destroy
        private void Create()
        {
        }

        /// <summary>
        /// Each native observer is detached through its raw pointer first, then the handle is
        /// reset, so the handle never keeps a pointer to a detached observer.
        /// </summary>
        unsafe private void Destroy()
        {            
            NativeMethods.DetachValuesObserver(m_spStandardValuesObserver.op_MemberSelection());
            m_spStandardValuesObserver.reset();
            NativeMethods.DetachValuesObserver(m_spRecentValuesObserver.op_MemberSelection());
            m_spRecentValuesObserver.reset();
            
            // The flag is set even when the observers were already released; repeated calls still
            // reach the native detach calls.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
            
        }
        #endregion        
        #endregion
        #region Collection helpers
        /// <summary>
        /// The block pointer refers to a stack copy of the native item pointer that lives only for
        /// the call, so overrides must read the value before returning.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> collection, WorkOffsetDisplayValueBlock* spValue);
        protected abstract unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> collection, WorkOffsetDisplayValueBlock* spValue);
        #endregion
        
        #region Dispose
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Observers are detached before base disposal tears down the native model, and
                    // their handles are disposed after it; each later step sits in a finally so it
                    // still runs when an earlier one throws.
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
                // Without disposing, no observer is detached and no handle is disposed; false is
                // only forwarded, and the root base does nothing with it.
                base.Dispose(false);
            }
        }
        #endregion

        protected unsafe EditableWorkOffsetBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableWorkOffsetDisplay* model)
            : base(model)
        {
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // The enum is cast from the int that Module1.ToValue produces, so its numeric values
            // must agree with the native ones; the virtual setter sends it to a derived override
            // if one exists.
            Value = (ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.WorkOffsetDisplay)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.WorkOffsetDisplay>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.WorkOffsetDisplay>();
            // Both collections have to be created before this call, since each callback reads the
            // property again. The native node returned here is kept in a handle so Destroy can
            // detach it.
            m_spStandardValuesObserver = new WorkOffsetValuesObserverHandle((WorkOffsetValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new WorkOffsetValuesObserverHandle((WorkOffsetValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
            Create();
        }

        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.WorkOffsetDisplay> values, System.IntPtr item, bool added)
        {
            // The pointer passed on is the address of the item parameter itself, valid only until
            // the hook returns; added picks between the add and remove hooks.
            if (added)
            {
                AddCollectionValue(values, (NativeInterop.WorkOffsetDisplayValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.WorkOffsetDisplayValueBlock*)&item);
            }
        }
    }
}
