/*
 * Editable view model for a DebugLevel value backed by a native model. The constructor reads the
 * initial Value, creates the EnterKey and Delete commands through HostCommand, and follows the
 * native StandardValues and RecentValues lists with callbacks that copy each added or removed item
 * into an ObservableCollection. Derived classes supply the item conversion through
 * AddCollectionValue and RemoveCollectionValue. Disposal first detaches both list observers, then
 * lets DebugLevelModelBase run the property destroyers and dispose its model observer, and finally
 * disposes the two observer wrappers.
 */
namespace ManagedUI.Interop
{
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class DebugLevelEditorBase : DebugLevelModelBase, System.IDisposable
    {
        /// <summary>
        /// Private to this class and separate from the flags of the same name in the base and in
        /// DebugLevelEditor; only DestroyValueObservers sets it.
        /// </summary>
        private bool m_IsDisposed;
        
        private System.Windows.Input.ICommand m_EnterKeyCommand;
        
        private System.Windows.Input.ICommand m_DeleteCommand;
        
        /// <summary>
        /// Receives a pointer to OnValuesChanged's own parameter copy, which is valid only during
        /// the call, so implementations must read the value out rather than keep the pointer.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> collection, NativeInterop.DebugLevelValueBlock* spValue);
        
        protected abstract unsafe void RemoveCollectionValue(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> collection, NativeInterop.DebugLevelValueBlock* spValue);
        
        private unsafe void DestroyValueObservers()
        {
            // Each list is detached through the node pointer its wrapper holds, and reset is
            // called on the wrapper only after detaching; the standard list goes first, then the
            // recent one.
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
            // Registered in the constructor and run by the base's DestroyViewModel. The field is
            // cleared before PropertyChanged is raised, so bindings see null before the old
            // command is disposed.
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
        
        [System.ComponentModel.DisplayName("DeleteCommand")]
        [System.ComponentModel.Category("EditableValue")]
        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return this.m_DeleteCommand;
            }
        }
        
        [System.ComponentModel.Category("EditableValue")]
        public virtual ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel Value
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
        public System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> StandardValues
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
        public System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> RecentValues
        {
            get;
            set;
        }
        
        protected virtual string DebuggerDisplay
        {
            get
            {
                
                // Enum ToString gives the member name, or the number for an undefined value, so
                // (DebugLevel)7 with no such member shows as {7}.
                string result = (("{" + this.Value.ToString()) 
                            + "}");
                System.GC.KeepAlive(this);
                return result;
            }
        }
        #region MemberClass readonly fields
        /// <summary>
        /// Wraps the node that FollowValues returns for StandardValues; it is set only in the
        /// constructor.
        /// </summary>
        private readonly global::DebugLevelValuesObserver m_spStandardValuesObserver;
        
        private readonly global::DebugLevelValuesObserver m_spRecentValuesObserver;
        #endregion
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Detaches the native list callbacks before anything else is torn down.
                try
                {
                    this.DestroyValueObservers();
                }
                finally
                {
                    // The nested finally blocks make each later step run even if an earlier one
                    // throws: the base teardown first, then the recent observer, then the standard
                    // one.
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
                // The finalizer path touches no observer wrapper here, and
                // DebugLevelModelBase.Dispose(false) does nothing either.
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        protected unsafe DebugLevelEditorBase(Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* model)
            : base(model)
        {
            // m_pModelProxy is already set, because the base constructor runs first.
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // GetValue's result is converted to int and cast to the enum without a range check, so
            // a native 7 becomes (DebugLevel)7 whether or not that member exists.
            Value = (ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            // The collections are created before the observers below, so each callback finds a
            // non-null collection.
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel>();
            // The lambda captures this and reads StandardValues at call time, sending added and
            // removed items into that collection.
            m_spStandardValuesObserver = new global::DebugLevelValuesObserver((ManagedUI.Interop.DebugLevelValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new global::DebugLevelValuesObserver((ManagedUI.Interop.DebugLevelValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
        }

        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> values, System.IntPtr item, bool added)
        {
            if (added)
            {
                // &item is the address of this method's parameter, reinterpreted as a value block,
                // so it stays valid only until this call returns.
                AddCollectionValue(values, (NativeInterop.DebugLevelValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.DebugLevelValueBlock*)&item);
            }
        }
    }

}
