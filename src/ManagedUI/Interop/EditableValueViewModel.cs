/*
 * Forms the abstract base for an editable IconSize value bound to a native model. It exposes enter
 * and delete commands obtained from the host, a Value read from the model at construction, state
 * flags, and standard and recent value collections. Each collection is kept in step through a
 * native values observer whose callback routes additions and removals to the add and remove hooks
 * that derived classes implement. Disposal detaches both observers, lets the base tear down the
 * model, then releases the observer handles.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using ZalvoBex.ViewModels.Common;
using static ZalvoBex.ViewModels.Common.TreeItemViewModel;
#pragma warning disable 1591

namespace ManagedUI.Interop
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class EditableValueViewModel : ObservableViewModel, IDisposable
    {
        #region ------------ Helpers -------------

        /// <summary>
        /// Derived classes decide how the value held in the block becomes a collection entry; the
        /// block pointer is only valid during the call.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(ObservableCollection<IconSize> collection, NativeInterop.IconSizeValueBlock* spValue);

        protected abstract unsafe void RemoveCollectionValue(ObservableCollection<IconSize> collection, NativeInterop.IconSizeValueBlock* spValue);

        #endregion

        #region ------------ Properties ------------

        /// <summary>
        /// Only this command gets a destroyer, so it alone is cleared and announced as null during
        /// base disposal.
        /// </summary>
        [DisplayName("EnterKeyCommand")]
        [Category("EditableValue")]
        public ICommand EnterKeyCommand
        {
            get
            {
                return this.m_EnterKeyCommand;
            }
        }

        private void DestroyEnterKeyCommandProperty()
        {
            // The field is cleared and PropertyChanged raised before any disposal, so bindings
            // drop the command first.
            this.m_InPropertyDestroyer = true;
            ICommand command = this.m_EnterKeyCommand;
            this.m_EnterKeyCommand = null;
            this.RaisePropertyChanged("EnterKeyCommand");
            IDisposable disposable = command as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [Category("EditableValue")]
        [DisplayName("DeleteCommand")]
        public ICommand DeleteCommand
        {
            get
            {
                return this.m_DeleteCommand;
            }
        }

        /// <summary>
        /// Virtual so a derived class can replace the storage; the base constructor's assignment
        /// goes through the override when one exists.
        /// </summary>
        [Category("EditableValue")]
        public virtual TreeItemViewModel.IconSize Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                this.m_Value = value;
            }
        }

        [Category("EditableValue")]
        public bool IsEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool IsHardLocked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool IsSoftLocked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool HasSyntaxError
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool HasValue
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        /// <summary>
        /// The observer callback reads this property each time it fires, so later native changes go
        /// to whichever collection is assigned at that moment.
        /// </summary>
        [Category("EditableValue")]
        public ObservableCollection<TreeItemViewModel.IconSize> StandardValues
        {
            get
            {
                return this.m_StandardValues;
            }
            set
            {
                this.m_StandardValues = value;
            }
        }

        [Category("EditableValue")]
        public bool UseRecentValues
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public bool CanRemoveRecentValues
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        [Category("EditableValue")]
        public ObservableCollection<TreeItemViewModel.IconSize> RecentValues
        {
            get
            {
                return this.m_RecentValues;
            }
            set
            {
                this.m_RecentValues = value;
            }
        }

        /// <summary>
        /// Used by the DebuggerDisplay attribute on the class; virtual so derived types can change
        /// the debugger text.
        /// </summary>
        protected virtual string DebuggerDisplay
        {
            get
            {
                // For example, a Value of Medium shows as "{Medium}", and an unnamed number such
                // as 7 shows as "{7}".
                string result = "{" + this.Value.ToString() + "}";
                GC.KeepAlive(this);
                return result;
            }
        }

        #endregion

        #region ---- Overrides ----

        #region ---- IDisposable ----

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Observers are detached and their handles reset before base disposal,
                    // standard first, then recent.
                    Module1.DetachValuesObserver(this.m_spStandardValuesObserver.op_MemberSelection());
                    this.m_spStandardValuesObserver.reset();
                    Module1.DetachValuesObserver(this.m_spRecentValuesObserver.op_MemberSelection());
                    this.m_spRecentValuesObserver.reset();

                    if (!this.m_IsDisposed)
                    {
                        this.m_IsDisposed = true;
                    }
                }
                finally
                {
                    // Nested finally blocks make base disposal and both handle disposals run even
                    // if an earlier step throws; the handles go last, recent before standard,
                    // which is the reverse of their creation order.
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            this.m_spRecentValuesObserver.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                this.m_spStandardValuesObserver.Dispose();
                            }
                            finally
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                // The non-disposing path touches no observers and only forwards to the base.
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion

        #endregion

        #region ------------- Fields -------------

        private bool m_IsDisposed;

        private ICommand m_EnterKeyCommand;

        private ICommand m_DeleteCommand;

        #region ---- Value ----
        
        private TreeItemViewModel.IconSize m_Value;
        
        private ObservableCollection<TreeItemViewModel.IconSize> m_StandardValues;
        
        private ObservableCollection<TreeItemViewModel.IconSize> m_RecentValues;
        
        /// <summary>
        /// Readonly handles owning the native observer nodes; they are created in the constructor
        /// and disposed only at the end of Dispose(true).
        /// </summary>
        private readonly IconSizeValuesObserverHandle m_spStandardValuesObserver;
        
        private readonly IconSizeValuesObserverHandle m_spRecentValuesObserver;

        #endregion

        #endregion ------- Fields -------

        protected unsafe EditableValueViewModel(Cnc.Common.Observable.ITreeItem.IEditableIconSize* model)
            : base(model)
        {
            // The host creates the commands from the model proxy by name.
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // The model's "Value" is converted to int and cast to IconSize, so a stored 3 becomes
            // Large.
            Value = (ZalvoBex.ViewModels.Common.TreeItemViewModel.IconSize)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            // Both collections are created before the observers are set up, because the callbacks
            // write into them.
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Common.TreeItemViewModel.IconSize>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Common.TreeItemViewModel.IconSize>();
            // Each lambda captures this and reads the property at call time; the observer node
            // returned by FollowValues is wrapped in a handle that releases it on disposal.
            m_spStandardValuesObserver = new IconSizeValuesObserverHandle((ManagedUI.Interop.IconSizeValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new IconSizeValuesObserverHandle((ManagedUI.Interop.IconSizeValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
        }

        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Common.TreeItemViewModel.IconSize> values, System.IntPtr item, bool added)
        {
            if (added)
            {
                // &item is the address of the item argument itself, viewed as a value block, so
                // the pointer is valid only until this method returns and the hooks must copy the
                // value out.
                AddCollectionValue(values, (NativeInterop.IconSizeValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.IconSizeValueBlock*)&item);
            }
        }
    }
}
