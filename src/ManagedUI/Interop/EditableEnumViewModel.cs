/*
 * Specializes the editable value view model for IconSize. It adds a command that sets the value
 * from a string, keeps its own Value storage, and supplies how native value blocks become entries
 * in the standard and recent collections. The command is created in the constructor and registered
 * as a property destroyer, so base disposal clears it before the native model is released.
 */
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using ZalvoBex.ViewModels.Common;
#pragma warning disable 1591

namespace ManagedUI.Interop
{
    public partial class EditableEnumViewModel : EditableValueViewModel
    {
        #region ------------ Properties ------------

        [Browsable(false)]
        [DisplayName("AssignValueCommand")]
        public ICommand AssignValueCommand
        {
            get
            {
                return this.m_AssignValueCommand;
            }
        }

        private void DestroyAssignValueCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            // Clearing the field and raising the change before disposing means bindings see null
            // instead of a disposed command; disposal only happens if the command implements
            // IDisposable.
            ICommand command = this.m_AssignValueCommand;
            this.m_AssignValueCommand = null;
            this.RaisePropertyChanged("AssignValueCommand");
            IDisposable disposable = command as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Auto-property with its own storage; because the base constructor assigns Value through
        /// this virtual member, the value read from the model lands here rather than in the base
        /// field.
        /// </summary>
        public override TreeItemViewModel.IconSize Value
        {
            get;
            set;
        }

        #endregion

        #region ------------- Helpers ------------

        private void OnAssignValueCommand(string value)
        {
            // Enum.Parse accepts names or numbers, case-sensitively: "Large" gives Large (3), "2"
            // gives Medium, "7" gives an unnamed value 7, and an unknown name throws.
            this.Value = (TreeItemViewModel.IconSize)Enum.Parse(typeof(TreeItemViewModel.IconSize), value);
            GC.KeepAlive(this);
        }

        #endregion

        #region ---- Overrides ----

        #region ---- IDisposable ----

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        #endregion

        #endregion

        #region ------------- Fields -------------

        private bool m_IsDisposed;

        private ICommand m_AssignValueCommand;

        #endregion ------- Fields -------

        protected override unsafe void AddCollectionValue(ObservableCollection<TreeItemViewModel.IconSize> collection, NativeInterop.IconSizeValueBlock* spValue)
        {
            collection.Add(Module1.HeldValue<TreeItemViewModel.IconSize>(spValue));
        }

        protected override unsafe void RemoveCollectionValue(ObservableCollection<TreeItemViewModel.IconSize> collection, NativeInterop.IconSizeValueBlock* spValue)
        {
            // ObservableCollection.Remove drops only the first equal entry and returns false
            // without error when none matches.
            collection.Remove(Module1.HeldValue<TreeItemViewModel.IconSize>(spValue));
        }

        public unsafe EditableEnumViewModel(Cnc.Common.Observable.ITreeItem.IEditableIconSize* model)
            : base(model)
        {
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
        }
    }
}
