/*
 * Editable view model for an IconState value backed by a native model. The constructor reads the
 * initial Value, builds the EnterKey and Delete commands through HostCommand, and follows the
 * native StandardValues and RecentValues lists so that each added or removed item reaches the
 * matching ObservableCollection. Derived classes decide how a native value block becomes an
 * IconState through the abstract add and remove hooks. Dispose(true) detaches both list observers,
 * then runs IconStateModelBase's teardown, and finally disposes the two observer wrappers, recent
 * before standard.
 */
namespace ManagedUI.Interop
{
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class IconStateEditorBase : IconStateModelBase, System.IDisposable
    {
        /// <summary>
        /// Belongs to this class alone, apart from the base's flag of the same name; only
        /// DestroyValueObservers sets it.
        /// </summary>
        private bool m_IsDisposed;
        
        private System.Windows.Input.ICommand m_EnterKeyCommand;
        
        private System.Windows.Input.ICommand m_DeleteCommand;
        
        /// <summary>
        /// The spValue pointer refers to OnValuesChanged's parameter storage and is valid only for
        /// the duration of the call, so overrides must copy the value out and not keep the pointer.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState> collection, NativeInterop.IconStateValueBlock* spValue);
        
        protected abstract unsafe void RemoveCollectionValue(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState> collection, NativeInterop.IconStateValueBlock* spValue);
        
        private unsafe void DestroyValueObservers()
        {
            // The standard list is detached through its wrapper's node pointer before the wrapper
            // is reset, and the recent list follows the same order.
            global::Module1.DetachValuesObserver(this.m_spStandardValuesObserver.op_MemberSelection());
            this.m_spStandardValuesObserver.reset();
            global::Module1.DetachValuesObserver(this.m_spRecentValuesObserver.op_MemberSelection());
            this.m_spRecentValuesObserver.reset();
            if (!this.m_IsDisposed)
            {
                this.m_IsDisposed = true;
            }
        }
        
        [System.ComponentModel.DisplayName("EnterKeyCommand")]
        [System.ComponentModel.Category("EditableValue")]
        public System.Windows.Input.ICommand EnterKeyCommand
        {
            get
            {
                return this.m_EnterKeyCommand;
            }
        }
        
        private void DestroyEnterKeyCommandProperty()
        {
            // Run through the base's destroyer chain. The field is nulled before the notification,
            // so listeners that read EnterKeyCommand get null, and the previous command is
            // disposed last if it implements IDisposable.
            this.m_InPropertyDestroyer = true;
            System.Windows.Input.ICommand oldValue = this.m_EnterKeyCommand;
            this.m_EnterKeyCommand = null;
            this.RaisePropertyChanged("EnterKeyCommand");
            // The following will destroy the property value if the object type implements IDisposable
            System.IDisposable disposable = (oldValue) as System.IDisposable;
            if ((disposable != null))
            {
                disposable.Dispose();
            }
            System.GC.KeepAlive(this);
        }
        
        [System.ComponentModel.Category("EditableValue")]
        [System.ComponentModel.DisplayName("DeleteCommand")]
        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return this.m_DeleteCommand;
            }
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public virtual ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState Value
        {
            get;
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool IsEnabled
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool IsHardLocked
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool IsSoftLocked
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool HasSyntaxError
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool HasValue
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState> StandardValues
        {
            get;
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool UseRecentValues
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public bool CanRemoveRecentValues
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState> RecentValues
        {
            get;
            set;
        }
        
        protected virtual string DebuggerDisplay
        {
            get
            {
                
                // ToString on the enum yields the member name, or the number when no member
                // matches, so (IconState)7 with no member displays as {7}.
                string result = (("{" + this.Value.ToString()) 
                            + "}");
                System.GC.KeepAlive(this);
                return result;
            }
        }
        #region MemberClass readonly fields
        /// <summary>
        /// Holds the node that FollowValues returned for StandardValues; it is assigned only in the
        /// constructor.
        /// </summary>
        private readonly global::IconStateValuesObserver m_spStandardValuesObserver;
        
        private readonly global::IconStateValuesObserver m_spRecentValuesObserver;
        #endregion
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // List observers are detached before the model and its observers are disposed.
                try
                {
                    this.DestroyValueObservers();
                }
                finally
                {
                    // Every step is chained through finally blocks, so the base teardown, then the
                    // recent wrapper, then the standard wrapper still run if an earlier step
                    // throws.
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
                }
            }
            else
            {
                // On the finalizer path nothing here is released, and
                // IconStateModelBase.Dispose(false) has no work either.
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        protected unsafe IconStateEditorBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* model)
            : base(model)
        {
            // The base constructor has already set m_pModelProxy, so it can be used here.
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // The native value is turned into an int and cast straight to the enum with no range
            // check, so 7 becomes (IconState)7 whether or not such a member is declared.
            Value = (ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            // Both collections exist before the observers are created, so no callback can reach a
            // null collection.
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState>();
            // The lambda captures this and looks up StandardValues when it fires, so each native
            // add or remove lands in the current collection.
            m_spStandardValuesObserver = new global::IconStateValuesObserver((ManagedUI.Interop.IconStateValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new global::IconStateValuesObserver((ManagedUI.Interop.IconStateValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
        }

        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.IconState> values, System.IntPtr item, bool added)
        {
            if (added)
            {
                // &item takes the address of the IntPtr parameter and reinterprets it as a value
                // block, so the pointer dies when this method returns.
                AddCollectionValue(values, (NativeInterop.IconStateValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.IconStateValueBlock*)&item);
            }
        }
    }
}
