/*
 * Wraps a native editable icon-state model as an editor whose command takes a string, parses it
 * into an IconState and stores it in Value. The constructor builds the command and registers a
 * destroyer with the base class; the destroyer clears the command, raises a change notification
 * for it and then disposes the old command if it is disposable. The collection hooks turn a native
 * value block into a managed IconState through Module1.HeldValue before adding or removing it.
 */
using System.Collections.ObjectModel;
using Cnc.Planes.Observable;
using ZalvoBex.ViewModels.Planes;
using NativeInterop;
using System;
using System.Windows.Input;
using System.ComponentModel;
using ICommand = System.Windows.Input.ICommand;

namespace ManagedUI.Interop
{
    public class IconStateEditor : IconStateEditorBase
    {
        private bool m_IsDisposed;
        private ICommand m_AssignValueCommand;

        void DisposeCore()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        void FinalizerCore()
        {
        }

        [DisplayName("AssignValueCommand")]
        [Browsable(false)]
        public ICommand AssignValueCommand
        {
            get
            {
                return m_AssignValueCommand;
            }
        }

        private void DestroyAssignValueCommandProperty()
        {
            m_InPropertyDestroyer = true;
            // The old command is kept so it can be disposed only after listeners have seen the
            // property become null.
            ICommand oldValue = m_AssignValueCommand;

            m_AssignValueCommand = null;
            RaisePropertyChanged("AssignValueCommand");

            IDisposable disposable = oldValue as IDisposable;
            if (disposable != null)
                disposable.Dispose();

            GC.KeepAlive(this);
        }
        public override PlaneTreeItemViewModel.IconState Value { get; set; }
        /// <summary>
        /// Handler for AssignValueCommand command.
        /// </summary>
        void OnAssignValueCommand(string value)
        {
            // Enum.Parse is case-sensitive and throws on null or on a name that is not an
            // IconState member; a numeric string such as "1" also parses, even if no member has
            // that value.
            Value = (PlaneTreeItemViewModel.IconState)Enum.Parse(typeof(PlaneTreeItemViewModel.IconState), value);

            // don't remove... GC optimizing away everything
            // see: http://www.codeproject.com/KB/mcpp/GC_KeepAlive.aspx
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The finally block makes base.Dispose(true) run even if DisposeCore throws.
                    DisposeCore();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the non-disposing path DisposeCore is skipped and only the base cleanup runs.
                base.Dispose(false);
            }
        }

        protected override unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.IconState> collection, NativeInterop.IconStateValueBlock* spValue)
        {
            collection.Add(Module1.HeldValue<PlaneTreeItemViewModel.IconState>(spValue));
        }

        protected override unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.IconState> collection, NativeInterop.IconStateValueBlock* spValue)
        {
            // Remove drops only the first equal value and leaves the collection unchanged if the
            // value is absent.
            collection.Remove(Module1.HeldValue<PlaneTreeItemViewModel.IconState>(spValue));
        }

        public unsafe IconStateEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* model)
            : base(model)
        {
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            // Hands this property's teardown to the base class's list of destroyers.
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
        }
    }
}
