/*
 * Concrete editor for coordinate-display values. It adds an AssignValueCommand that parses enum
 * text into Value, and it supplies the hooks that turn native value blocks into enum entries for
 * the base's StandardValues and RecentValues. The command's teardown is registered with the base,
 * so it runs in the base's destroyer pass.
 */
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using Cnc.Planes.Observable;
using static Cnc.Planes.Observable.IPlaneTreeItem;
using ZalvoBex.ViewModels.Planes;

namespace ManagedUI.Interop
{
    /// <summary>
    /// View Model.
    /// </summary>
    public class CoordinateEditor : EditableCoordinateBase
    {
        #region Commands
        private ICommand m_AssignValueCommand = null;
        [DisplayName("AssignValueCommand")]
        [Browsable(false)]
        public ICommand AssignValueCommand
        {
            get { return m_AssignValueCommand; }
        }
        /// <summary>
        /// Clears the field before notifying so listeners re-reading AssignValueCommand get null,
        /// then disposes the old command only if it implements IDisposable.
        /// </summary>
        private void DestroyAssignValueCommandProperty()
        {
            m_InPropertyDestroyer = true;
            var oldValue = m_AssignValueCommand;
            m_AssignValueCommand = null;
            RaisePropertyChanged("AssignValueCommand");
            if (oldValue is IDisposable)
            {
                ((IDisposable)oldValue).Dispose();
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Replaces the base's m_Value storage: the base constructor's initial assignment is a
        /// virtual call, so the model's starting value lands in this property's backing field.
        /// </summary>
        public override PlaneTreeItemViewModel.CoordinateDisplay Value { get; set; }
        #endregion
        #region Members
        private bool m_IsDisposed;
        #endregion
        #region Interface
        #region Create/Destroy
        private void Create()
        {
        }
        private void Destroy()
        {

            if (!m_IsDisposed)
            {              
                m_IsDisposed = true;
            }
        }
        #endregion
        #region Commands Implementation    
        private void OnAssignValueCommand(string value)
        {
            // Enum.Parse is case-sensitive and also accepts numeric text such as "2"; an unknown
            // name throws ArgumentException and null throws ArgumentNullException.
            Value = (PlaneTreeItemViewModel.CoordinateDisplay)Enum.Parse(typeof(PlaneTreeItemViewModel.CoordinateDisplay), value);
        }       
        #endregion
        #endregion
        #region Dispose
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        Destroy();
                    }
                }
                finally
                {
                    // Runs even if Destroy throws; the base then detaches both value observers and
                    // disposes the native handles.
                    base.Dispose(true);
                }
            } else  try
            {
            }
            finally
            {
                base.Dispose(false);
            }
        }
        #endregion

        protected override unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> collection, NativeInterop.CoordinateDisplayValueBlock* spValue)
        {
            // spValue points to a stack slot valid only for this call, so the value is read at
            // once and the pointer is not kept.
            collection.Add(Module1.HeldValue<PlaneTreeItemViewModel.CoordinateDisplay>(spValue));
        }

        protected override unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.CoordinateDisplay> collection, NativeInterop.CoordinateDisplayValueBlock* spValue)
        {
            // Removes only the first equal entry; if the value is absent, Remove returns false and
            // the list stays as it was.
            collection.Remove(Module1.HeldValue<PlaneTreeItemViewModel.CoordinateDisplay>(spValue));
        }

        public unsafe CoordinateEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditableCoordinateDisplay* model)
            : base(model)
        {
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
            Create();
        }
    }
}
