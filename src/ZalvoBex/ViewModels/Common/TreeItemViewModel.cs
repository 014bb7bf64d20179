/*
 * Wraps one native tree item as a view model with three editable child models (name, filter flag,
 * icon size) and with drag-over and drop commands that forward to CommandMarshaller with this
 * item. The constructor looks up each child model on the proxy by name and registers a destroyer
 * right after creating each child or command. Each destroyer clears its field, raises the change
 * and disposes the old object. The nested icon size view model and the IconSize enum supply the
 * typed value used by the icon size child.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using ManagedUI.Interop;
using ManagedUI.Interop.DragDrop;

#pragma warning disable 1591

namespace ZalvoBex.ViewModels.Common
{
    public partial class TreeItemViewModel : TreeItemViewModelBase, IDropTarget
    {
        #region ------------- Fields -------------

        private bool m_IsDisposed;
        private EditableStringViewModel m_Name;
        private EditableBoolViewModel m_SatisfiesFilter;
        private TreeItemViewModel.EditableIconSizeViewModel m_IconSizeAs;
        private ICommand m_DragOverCommand;
        private ICommand m_DropCommand;

        #endregion

        #region ------------ Nested Classes ------------

        public partial class EditableIconSizeViewModel : EditableEnumViewModel
        {
            /// <summary>
            /// Adds no behaviour of its own beyond a second disposal flag; all state comes from the
            /// enum and value bases.
            /// </summary>
            public unsafe EditableIconSizeViewModel(Cnc.Common.Observable.ITreeItem.IEditableIconSize* model)
                : base(model)
            {
            }

            #region ---- Overrides ----

            #region ---- IDisposable ----

            /// <summary>
            /// [InheritDoc]
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Sets this level's own flag, then always reaches base disposal through finally,
                // so the chain of base Dispose calls still runs.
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

            #endregion ------- Fields -------
        }

        #region ----- IconSize -----

        /// <summary>
        /// The numeric values matter: the editable value view model casts the model's int straight
        /// to this enum, so 1 becomes Small and 3 becomes Large.
        /// </summary>
        public enum IconSize
        {
            /// <summary>
            /// Undefined is 0, the default for an unset IconSize field.
            /// </summary>
            Undefined = 0,
            Small = 1,
            Medium = 2,
            Large = 3,
        }

        #endregion

        #endregion

        #region ------------ Properties ------------

        private void DestroyNameProperty()
        {
            this.m_InPropertyDestroyer = true;
            // The field is read into a local and nulled, and PropertyChanged is raised, before the
            // old child is disposed, so bindings see null rather than a disposed view model.
            EditableStringViewModel name = this.m_Name;
            this.m_Name = null;
            this.RaisePropertyChanged("Name");
            if (name != null)
            {
                name.Dispose();
            }
            GC.KeepAlive(this);
        }

        private void DestroySatisfiesFilterProperty()
        {
            this.m_InPropertyDestroyer = true;
            // Same order as the name destroyer: null the field, notify, then dispose.
            EditableBoolViewModel satisfiesFilter = this.m_SatisfiesFilter;
            this.m_SatisfiesFilter = null;
            this.RaisePropertyChanged("SatisfiesFilter");
            if (satisfiesFilter != null)
            {
                satisfiesFilter.Dispose();
            }
            GC.KeepAlive(this);
        }

        private void DestroyIconSizeAsProperty()
        {
            this.m_InPropertyDestroyer = true;
            TreeItemViewModel.EditableIconSizeViewModel iconSizeAs = this.m_IconSizeAs;
            this.m_IconSizeAs = null;
            this.RaisePropertyChanged("IconSizeAs");
            if (iconSizeAs != null)
            {
                iconSizeAs.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("DragOverCommand")]
        public ICommand DragOverCommand
        {
            get
            {
                return this.m_DragOverCommand;
            }
        }

        private void DestroyDragOverCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            ICommand command = this.m_DragOverCommand;
            this.m_DragOverCommand = null;
            this.RaisePropertyChanged("DragOverCommand");
            // Commands are disposed only when they implement IDisposable; otherwise the reference
            // is just dropped.
            IDisposable disposable = command as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("DropCommand")]
        public ICommand DropCommand
        {
            get
            {
                return this.m_DropCommand;
            }
        }

        private void DestroyDropCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            ICommand command = this.m_DropCommand;
            this.m_DropCommand = null;
            this.RaisePropertyChanged("DropCommand");
            IDisposable disposable = command as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        #endregion

        #region ------------- Methods ------------

        private void OnDragOverCommand(ManagedUI.Interop.DragDrop.DragEventArgsEx value)
        {
            // Passes this item together with the drag arguments to CommandMarshaller.DragOver; the
            // item itself holds no drag logic.
            CommandMarshaller.DragOver(this, value);
        }

        private void OnDropCommand(ManagedUI.Interop.DragDrop.DragEventArgsEx value)
        {
            CommandMarshaller.Drop(this, value);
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
            // This level only sets its own flag; everything else is left to base.Dispose, which is
            // reached through finally.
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

        public unsafe TreeItemViewModel(Cnc.Common.Observable.ITreeItem* model)
            : base(model)
        {
            // GetModel looks up each child model on the proxy by property name; the icon size
            // model is cast to the editable icon size interface that the nested view model
            // expects.
            m_Name = new EditableStringViewModel(m_pModelProxy->GetModel("Name"));
            // Each destroyer is registered right after its object is created, so no destroyer
            // exists for a field that is not yet set.
            RegisterPropertyDestroyer(DestroyNameProperty);
            m_SatisfiesFilter = new EditableBoolViewModel(m_pModelProxy->GetModel("SatisfiesFilter"));
            RegisterPropertyDestroyer(DestroySatisfiesFilterProperty);
            m_IconSizeAs = new TreeItemViewModel.EditableIconSizeViewModel((Cnc.Common.Observable.ITreeItem.IEditableIconSize*)m_pModelProxy->GetModel("IconSizeAs"));
            RegisterPropertyDestroyer(DestroyIconSizeAsProperty);
            // The drag commands take DragEventArgsEx parameters and call the private handlers on
            // this instance.
            m_DragOverCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<ManagedUI.Interop.DragDrop.DragEventArgsEx>(OnDragOverCommand);
            RegisterPropertyDestroyer(DestroyDragOverCommandProperty);
            m_DropCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<ManagedUI.Interop.DragDrop.DragEventArgsEx>(OnDropCommand);
            RegisterPropertyDestroyer(DestroyDropCommandProperty);
        }

        /// <summary>
        /// Returns null once the name destroyer has run.
        /// </summary>
        public EditableStringViewModel Name
        {
            get { return m_Name; }
        }

        public EditableBoolViewModel SatisfiesFilter
        {
            // Null once the filter destroyer has run; the same holds for IconSizeAs after its
            // destroyer.
            get { return m_SatisfiesFilter; }
        }

        public TreeItemViewModel.EditableIconSizeViewModel IconSizeAs
        {
            get { return m_IconSizeAs; }
        }
    }
}
