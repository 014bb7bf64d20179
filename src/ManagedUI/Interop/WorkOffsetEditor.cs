/*
 * Concrete editor for work-offset values. It exposes an AssignValueCommand that turns enum text
 * into Value, and it implements the base hooks that convert native value blocks into entries of
 * StandardValues and RecentValues. The command's teardown is enrolled as a base property
 * destroyer, so it runs once when the base disposes.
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
    public class WorkOffsetEditor : EditableWorkOffsetBase
    {
        #region Commands
        private ICommand m_AssignValueCommand = null;
        [Browsable(false)]
        [DisplayName("AssignValueCommand")]
        public ICommand AssignValueCommand
        {
            get { return m_AssignValueCommand; }
        }
        /// <summary>
        /// The field is nulled before the notification so a listener reading AssignValueCommand
        /// sees null; the old command is disposed only when it implements IDisposable.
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
        /// Overrides the base's m_Value storage; the base constructor sets Value through this
        /// virtual property, so the starting model value is stored here.
        /// </summary>
        public override PlaneTreeItemViewModel.WorkOffsetDisplay Value { get; set; }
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
            // Matching is case-sensitive, and numeric text such as "3" is also accepted; an
            // unknown name throws ArgumentException, and null throws ArgumentNullException.
            Value = (PlaneTreeItemViewModel.WorkOffsetDisplay)Enum.Parse(typeof(PlaneTreeItemViewModel.WorkOffsetDisplay), value);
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
                    // Runs even when Destroy throws, so the base still detaches the list observers
                    // and disposes the native handles.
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

        protected override unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> collection, NativeInterop.WorkOffsetDisplayValueBlock* spValue)
        {
            // spValue refers to a stack slot that lives only for this call, so the value is read
            // at once and the pointer is not kept.
            collection.Add(Module1.HeldValue<PlaneTreeItemViewModel.WorkOffsetDisplay>(spValue));
        }

        protected override unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.WorkOffsetDisplay> collection, NativeInterop.WorkOffsetDisplayValueBlock* spValue)
        {
            // Only the first equal entry is removed; a value not present makes Remove return false
            // and leaves the list unchanged.
            collection.Remove(Module1.HeldValue<PlaneTreeItemViewModel.WorkOffsetDisplay>(spValue));
        }

        public unsafe WorkOffsetEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditableWorkOffsetDisplay* model)
            : base(model)
        {
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
            Create();
        }
    }
}
