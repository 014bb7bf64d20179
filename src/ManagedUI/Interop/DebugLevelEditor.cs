/*
 * Concrete DebugLevel editor. It adds an assign command that parses a string into the DebugLevel
 * enum and stores it in Value, and it turns native value blocks into collection entries through
 * the base's add and remove hooks. The base constructor runs first and registers its EnterKey
 * destroyer, and then this constructor registers the AssignValue destroyer. On Dispose(true),
 * DebugLevelModelBase.DestroyViewModel runs them in that order. Dispose sets a local flag and
 * always forwards to the base.
 */
using System.Collections.ObjectModel;
namespace ManagedUI.Interop
{
    public class DebugLevelEditor : DebugLevelEditorBase
    {
        
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DisplayName("AssignValueCommand")]
        public System.Windows.Input.ICommand AssignValueCommand
        {
            get
            {
                return this.m_AssignValueCommand;
            }
        }
        
        /// <summary>
        /// Runs once, from the base's destroyer chain during Dispose(true). The field is cleared
        /// before PropertyChanged fires, so bindings that re-read AssignValueCommand see null, and
        /// only after that is the old command disposed, if it is IDisposable.
        /// </summary>
        private void DestroyAssignValueCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            System.Windows.Input.ICommand oldValue = this.m_AssignValueCommand;
            this.m_AssignValueCommand = null;
            this.RaisePropertyChanged("AssignValueCommand");
            // The following will destroy the property value if the object type implements IDisposable
            System.IDisposable disposable = (oldValue) as System.IDisposable;
            if ((disposable != null))
            {
                disposable.Dispose();
            }
            System.GC.KeepAlive(this);
        }
        
        private System.Windows.Input.ICommand m_AssignValueCommand;
        
        private bool m_IsDisposed;
        
        /// <summary>
        /// Overrides the base auto-property with its own storage, so the base constructor's virtual
        /// assignment to Value lands here. The setter only stores the value and raises no
        /// PropertyChanged.
        /// </summary>
        public override ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel Value
        {
            get;
            set;
        }
        
        private void OnAssignValueCommand(string value)
        {
            // Enum.Parse is case-sensitive and also accepts numeric text, so "2" yields
            // (DebugLevel)2 even if no member has that number. A null string throws
            // ArgumentNullException and an unknown name throws ArgumentException.
            this.Value = ((ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel)(System.Enum.Parse(typeof(ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel), value)));
            System.GC.KeepAlive(this);
        }
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (!this.m_IsDisposed)
                    {
                        this.m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        protected override unsafe void AddCollectionValue(ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> collection, NativeInterop.DebugLevelValueBlock* spValue)
        {
            collection.Add(Module1.HeldValue<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel>(spValue));
        }

        protected override unsafe void RemoveCollectionValue(ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel> collection, NativeInterop.DebugLevelValueBlock* spValue)
        {
            // ObservableCollection.Remove drops only the first equal entry and does nothing if
            // none matches, so a value that was added twice needs two removals.
            collection.Remove(Module1.HeldValue<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.DebugLevel>(spValue));
        }

        public unsafe DebugLevelEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* model)
            : base(model)
        {
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
        }
    }

}
