/*
 * Wraps one native plane tree item in a bindable view model. The constructor asks the base's model
 * proxy for each named sub-model and wraps it in an editable bool, int, double, string, color or
 * enum editor, and it turns each named host command into an ICommand. Each wrapper, each command
 * and the child collection gets a destroyer registered with the base. A destroyer nulls its field,
 * raises PropertyChanged under the property's name, and only then disposes the old object. The
 * linked parent is fetched through HostLink on first read and kept in step by the
 * RaisePropertyChanged override, and Dispose(true) lets the base clean up before the native handle
 * is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Common;



namespace ZalvoBex.ViewModels.Planes
{
    /// <summary>
    /// Derives from TreeItemViewModel, which supplies the members used here but not declared here:
    /// m_pModelProxy, m_InPropertyDestroyer, RegisterPropertyDestroyer,
    /// CreatePlaneTreeItemCollection, and the base RaisePropertyChanged and Dispose.
    /// </summary>
    public class PlaneTreeItemViewModel : TreeItemViewModel
    {
        #region Enums

        /// <summary>
        /// Values run from 0 to 3 in the order Gview, Wcs, Cplane, Tplane. This is the same order
        /// as the IsGview, IsWcs, IsCplane and IsTplane flag wrappers further down.
        /// </summary>
        public enum PlaneAssignment
        {
            Gview = 0,
            Wcs = 1,
            Cplane = 2,
            Tplane = 3,
        }
		
        /// <summary>
        /// There are only two members, so the DisplayWorkOffsets list that the constructor builds
        /// with Enum.GetValues holds exactly Automatic (0) and then Manual (1).
        /// </summary>
        public enum WorkOffsetDisplay
        {
            Automatic = 0,
            Manual = 1,
        }
		
        /// <summary>
        /// Enum.GetValues orders by underlying value, so DisplayCoordinates lists Undefined first
        /// and then Mill, LatheD and LatheX. Undefined is offered among the choices as well.
        /// </summary>
        public enum CoordinateDisplay
        {
            Undefined = 0,
            Mill = 1,
            LatheD = 2,
            LatheX = 3,
        }
		
        /// <summary>
        /// The first four members share names and numbers with CoordinateDisplay. Each Used member
        /// sits six above its plain counterpart: Mill 1 pairs with UsedMill 7, and LinkChild 6
        /// pairs with UsedLinkChild 12. Undefined has no Used form.
        /// </summary>
        public enum IconState
        {
            Undefined = 0,
            Mill = 1,
            LatheD = 2,
            LatheX = 3,
            LinkParent = 4,
            LinkParentChild = 5,
            LinkChild = 6,
            UsedMill = 7,
            UsedLatheD = 8,
            UsedLatheX = 9,
            UsedLinkParent = 10,
            UsedLinkParentChild = 11,
            UsedLinkChild = 12,
        }
		
        /// <summary>
        /// Ordered None, Dialog, EventLog, with values 0 to 2.
        /// </summary>
        public enum DebugLevel
        {
            None = 0,
            Dialog = 1,
            EventLog = 2,
        }
		
        #endregion

        #region Fields

        /// <summary>
        /// Each Editable*ViewModel field wraps one sub-model that the constructor fetches by name
        /// from the model proxy. A destroyer can later set the field back to null, so any code that
        /// reads it must allow for null.
        /// </summary>
        private ManagedUI.Interop.EditableBoolViewModel m_ShowLockedIcon;
        private ManagedUI.Interop.EditableBoolViewModel m_IsLocked;
        private ManagedUI.Interop.EditableBoolViewModel m_IsReserved;
        private ManagedUI.Interop.EditableBoolViewModel m_IsGnomonVisible;
        private ManagedUI.Interop.EditableBoolViewModel m_IsSectionViewActive;
        /// <summary>
        /// This is the only int wrapper. It is built from the WorkOffset sub-model.
        /// </summary>
        private ManagedUI.Interop.EditableIntViewModel m_WorkOffset;
        /// <summary>
        /// The origin is held as three separate double wrappers, one per axis, and each has its own
        /// destroyer.
        /// </summary>
        private ManagedUI.Interop.EditableDoubleViewModel m_XOrigin;
        private ManagedUI.Interop.EditableDoubleViewModel m_YOrigin;
        private ManagedUI.Interop.EditableDoubleViewModel m_ZOrigin;
        private ManagedUI.Interop.EditableBoolViewModel m_IsGview;
        private ManagedUI.Interop.EditableBoolViewModel m_IsWcs;
        private ManagedUI.Interop.EditableBoolViewModel m_IsCplane;
        private ManagedUI.Interop.EditableBoolViewModel m_IsTplane;
        /// <summary>
        /// These three fields hold nested editor types declared in this class. This object creates
        /// them and disposes them through their destroyers.
        /// </summary>
        private PlaneTreeItemViewModel.EditableWorkOffsetDisplayViewModel m_DisplayWorkOffsetAs;
        private PlaneTreeItemViewModel.EditableCoordinateDisplayViewModel m_DisplayCoordinateAs;
        private PlaneTreeItemViewModel.EditableIconStateViewModel m_IconStateAs;
        private ManagedUI.Interop.EditableBoolViewModel m_IsAssociativeOrigin;
        private ManagedUI.Interop.EditableBoolViewModel m_IsAssociativeOrientation;
        private ManagedUI.Interop.EditableStringViewModel m_Comment;
        private ManagedUI.Interop.EditableColorViewModel m_Color;
        /// <summary>
        /// Not set by the constructor. It is filled on the first read of LinkedParent through
        /// HostLink.Get, and it is disposed by DestroyLinkedParentProperty only if it was filled.
        /// </summary>
        private PlaneTreeItemViewModel m_LinkedParent;
        /// <summary>
        /// Assigned through a ref argument by CreatePlaneTreeItemCollection during construction,
        /// not by a plain assignment.
        /// </summary>
        private PlaneTreeItemViewModelCollection m_LinkedChildren;
        /// <summary>
        /// Fixed option lists built once from the enums. No destroyer is registered for them and
        /// nothing disposes them.
        /// </summary>
        private IEnumerable<PlaneTreeItemViewModel.WorkOffsetDisplay> m_DisplayWorkOffsets;
        private IEnumerable<PlaneTreeItemViewModel.CoordinateDisplay> m_DisplayCoordinates;
        /// <summary>
        /// Each command field holds what HostCommand.Create returns for the host command named like
        /// the field without the m_ prefix and the Command suffix. For example, m_EditCommand comes
        /// from "Edit".
        /// </summary>
        private ICommand m_EditCommand;
        private ICommand m_RenameCommand;
        private ICommand m_EditMultiPlanesCommand;
        private ICommand m_DuplicateCommand;
        private ICommand m_DeleteSelectedCommand;
        private ICommand m_DeleteAllUnusedCommand;
        private ICommand m_SetAssignmentCommand;
        private ICommand m_SetColorCommand;
        private ICommand m_RotateIncrementalCommand;
        private ICommand m_FitOriginCommand;
        private ICommand m_SelectRelatedLinkedPlanesCommand;
        private ICommand m_GroupSelectedPlanesCommand;
        private ICommand m_UngroupSelectedPlanesCommand;
        private ICommand m_ToggleLockSelectedPlanesCommand;
        private ICommand m_LockAllPlanesCommand;
        private ICommand m_UnlockAllPlanesCommand;
        private ICommand m_LinkSelectedPlanesCommand;
        private ICommand m_UnlinkSelectedPlanesCommand;
        private ICommand m_UnlinkAllPlanesCommand;
        private ICommand m_DisplayAllPlaneGnomonsCommand;
        private ICommand m_DisplaySelectedPlaneGnomonsCommand;
        private ICommand m_HideAllPlaneGnomonsCommand;
        private ICommand m_SetCoordinateDisplayCommand;
        private ICommand m_CreateRelativePlaneCommand;
        private ICommand m_GetUniqueWorkOffsetCommand;
        private ICommand m_ResetOriginCommand;
        private ICommand m_SelectOriginCommand;
        private ICommand m_ToggleExpansionCommand;
        /// <summary>
        /// The debug context-menu commands are created, registered and destroyed the same way as
        /// the commands above.
        /// </summary>
        private ICommand m_DebugContextMenuCreateFromSystemMatricesCommand;
        private ICommand m_DebugContextMenuCreateFromNCICommand;
        private ICommand m_DebugContextMenuCreateOnSelectedArcsCommand;
        private ICommand m_DebugContextMenuCreateOnHolesInSolidCommand;
        private ICommand m_DebugContextMenuCreatePointOnSelectedPlanesOriginCommand;
        private ICommand m_DebugContextMenuSysFileDisplayCommand;
        private ICommand m_DebugContextMenuSysFileClearCommand;
        private ICommand m_DebugContextMenuDebugLevelCommand;
        private ICommand m_DebugContextMenuWithMatchingMatrixOriginCommand;
        private ICommand m_DebugContextMenuDebugWithMatchingMatrixCommand;
        private ICommand m_DebugContextMenuByEnteringEntityNumberCommand;
        private ICommand m_DebugContextMenuDisplaySystemMatricesCommand;
        private ICommand m_DebugContextMenuWorkOffsetUsageCommand;
        private ICommand m_DebugContextMenuRegenerateCommand;
        private ICommand m_DebugContextMenuCompressArcViewsCommand;
        private ICommand m_DebugContextMenuNCICachingCommand;
        private ICommand m_DebugContextMenuCompareToDiskCommand;
        private ICommand m_DebugContextMenuCCNCMachineCountCommand;
        private ICommand m_DebugContextMenuDatabaseSimpleListCommand;
        private ICommand m_DebugContextMenuAutoRenameCommand;
        private ICommand m_DebugContextMenuDumpXmlCommand;
        /// <summary>
        /// Handle over the raw IPlaneTreeItem pointer. It is created first in the constructor and
        /// disposed last in Dispose(true), after base.Dispose. Being readonly, it cannot be
        /// replaced after construction.
        /// </summary>
        private readonly PlaneTreeItemHandle m_spNativeModel;

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Becomes true on the first Dispose(true). A second call skips the flag block but still
        /// reaches base.Dispose and the handle's Dispose.
        /// </summary>
        private bool m_IsDisposed = false;

        void ReleaseManagedResources()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        void ReleaseNativeResources()
        {
        }

        #endregion

        /// <summary>
        /// Registered with the base right after m_ShowLockedIcon is built. It first raises the
        /// destroyer flag, which the RaisePropertyChanged override passes on to HostLink.Changed.
        /// It then clears the field and notifies under "ShowLockedIcon" so bindings re-read and see
        /// null. Only after that does it dispose the old wrapper, so the wrapper is still live
        /// while listeners react.
        /// </summary>
        private void DestroyShowLockedIconProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_ShowLockedIcon;
            m_ShowLockedIcon = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("ShowLockedIcon");
            // The null-conditional call makes a second run harmless. The first run already nulled
            // the field, so oldVal is null and nothing is disposed twice.
            oldVal?.Dispose();
            // Keeps this object reachable, and so not collectable or finalizable, until the method
            // has finished the notification and the disposal.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same four steps for the IsLocked bool wrapper. The event name must stay equal to the
        /// public property name, or bindings on IsLocked would not refresh.
        /// </summary>
        private void DestroyIsLockedProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsLocked;
            m_IsLocked = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsLocked");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same pattern for IsReserved. The old wrapper is disposed only after listeners have been
        /// told the property is now null.
        /// </summary>
        private void DestroyIsReservedProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsReserved;
            m_IsReserved = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsReserved");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Tears down the IsGnomonVisible wrapper with the same order of flag, clear, notify and
        /// dispose.
        /// </summary>
        private void DestroyIsGnomonVisibleProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsGnomonVisible;
            m_IsGnomonVisible = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsGnomonVisible");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Tears down the IsSectionViewActive wrapper. A repeated call finds the field already null
        /// and disposes nothing.
        /// </summary>
        private void DestroyIsSectionViewActiveProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsSectionViewActive;
            m_IsSectionViewActive = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsSectionViewActive");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same pattern for the one int wrapper, WorkOffset. Only the wrapper type differs from the
        /// bool destroyers.
        /// </summary>
        private void DestroyWorkOffsetProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableIntViewModel oldVal = m_WorkOffset;
            m_WorkOffset = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("WorkOffset");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// One of three origin destroyers. X, Y and Z are torn down separately, so one axis can
        /// read null while the others still hold wrappers.
        /// </summary>
        private void DestroyXOriginProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableDoubleViewModel oldVal = m_XOrigin;
            m_XOrigin = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("XOrigin");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Y counterpart of DestroyXOriginProperty, with the same order of steps.
        /// </summary>
        private void DestroyYOriginProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableDoubleViewModel oldVal = m_YOrigin;
            m_YOrigin = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("YOrigin");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Z counterpart of DestroyXOriginProperty, with the same order of steps.
        /// </summary>
        private void DestroyZOriginProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableDoubleViewModel oldVal = m_ZOrigin;
            m_ZOrigin = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("ZOrigin");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The four assignment flags each have their own wrapper and destroyer. Nothing here
        /// derives one flag from another, so clearing IsGview leaves IsWcs, IsCplane and IsTplane
        /// untouched.
        /// </summary>
        private void DestroyIsGviewProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsGview;
            m_IsGview = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsGview");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the IsWcs flag wrapper only.
        /// </summary>
        private void DestroyIsWcsProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsWcs;
            m_IsWcs = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsWcs");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the IsCplane flag wrapper only.
        /// </summary>
        private void DestroyIsCplaneProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsCplane;
            m_IsCplane = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsCplane");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the IsTplane flag wrapper only.
        /// </summary>
        private void DestroyIsTplaneProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsTplane;
            m_IsTplane = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsTplane");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Disposes the nested EditableWorkOffsetDisplayViewModel. Its Dispose(true) passes on to
        /// WorkOffsetEditor in a finally block.
        /// </summary>
        private void DestroyDisplayWorkOffsetAsProperty()
        {
            m_InPropertyDestroyer = true;
            PlaneTreeItemViewModel.EditableWorkOffsetDisplayViewModel oldVal = m_DisplayWorkOffsetAs;
            m_DisplayWorkOffsetAs = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DisplayWorkOffsetAs");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Disposes the nested EditableCoordinateDisplayViewModel, whose disposal goes on to
        /// CoordinateEditor.
        /// </summary>
        private void DestroyDisplayCoordinateAsProperty()
        {
            m_InPropertyDestroyer = true;
            PlaneTreeItemViewModel.EditableCoordinateDisplayViewModel oldVal = m_DisplayCoordinateAs;
            m_DisplayCoordinateAs = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DisplayCoordinateAs");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Disposes the nested EditableIconStateViewModel built from the IconStateAs sub-model.
        /// </summary>
        private void DestroyIconStateAsProperty()
        {
            m_InPropertyDestroyer = true;
            PlaneTreeItemViewModel.EditableIconStateViewModel oldVal = m_IconStateAs;
            m_IconStateAs = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IconStateAs");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the IsAssociativeOrigin bool wrapper. It is independent of
        /// IsAssociativeOrientation, which has its own destroyer.
        /// </summary>
        private void DestroyIsAssociativeOriginProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsAssociativeOrigin;
            m_IsAssociativeOrigin = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsAssociativeOrigin");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the IsAssociativeOrientation bool wrapper.
        /// </summary>
        private void DestroyIsAssociativeOrientationProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel oldVal = m_IsAssociativeOrientation;
            m_IsAssociativeOrientation = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("IsAssociativeOrientation");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the string wrapper behind Comment. After this runs, a binding to Comment reads
        /// null.
        /// </summary>
        private void DestroyCommentProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableStringViewModel oldVal = m_Comment;
            m_Comment = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("Comment");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the color wrapper behind Color.
        /// </summary>
        private void DestroyColorProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableColorViewModel oldVal = m_Color;
            m_Color = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("Color");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Can run before LinkedParent was ever read. In that case the field is still null and
        /// nothing is disposed. Otherwise it disposes the parent view model cached in
        /// m_LinkedParent, because this object built that wrapper through the getter's factory.
        /// </summary>
        private void DestroyLinkedParentProperty()
        {
            m_InPropertyDestroyer = true;
            PlaneTreeItemViewModel oldVal = m_LinkedParent;
            m_LinkedParent = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("LinkedParent");
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the collection that CreatePlaneTreeItemCollection assigned during construction,
        /// or null once DestroyLinkedChildrenProperty has run.
        /// </summary>
        public PlaneTreeItemViewModelCollection LinkedChildren { get { return m_LinkedChildren; } }

        /// <summary>
        /// This destroys the LinkedChildren property. Do not call unless you really know what you are doing.
        /// </summary>
        private void DestroyLinkedChildrenProperty()
        {
            m_InPropertyDestroyer = true;
            PlaneTreeItemViewModelCollection oldVal = m_LinkedChildren;
            m_LinkedChildren = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("LinkedChildren");
            // The collection object is disposed after the LinkedChildren notification, so a bound
            // list has already been handed null by then.
            oldVal?.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Read-only to the outside. The constructor sets it once from Enum.GetValues.
        /// </summary>
        public IEnumerable<PlaneTreeItemViewModel.WorkOffsetDisplay> DisplayWorkOffsets
        {
            get { return m_DisplayWorkOffsets; }
            private set
            {
                // The comparison is by reference, so assigning the same array again raises
                // nothing. A new array with equal contents still raises DisplayWorkOffsets.
                if (m_DisplayWorkOffsets != value)
                {
                    m_DisplayWorkOffsets = value;
                    RaisePropertyChanged("DisplayWorkOffsets");
                }
            }
        }

        /// <summary>
        /// Same reference-compared private setter as DisplayWorkOffsets. It raises
        /// DisplayCoordinates only when a different array instance is assigned.
        /// </summary>
        public IEnumerable<PlaneTreeItemViewModel.CoordinateDisplay> DisplayCoordinates
        {
            get { return m_DisplayCoordinates; }
            private set
            {
                if (m_DisplayCoordinates != value)
                {
                    m_DisplayCoordinates = value;
                    RaisePropertyChanged("DisplayCoordinates");
                }
            }
        }

        #region Commands

        /// <summary>
        /// The DisplayName repeats the property name exactly. The host command behind it was
        /// created under the name without the Command suffix, "Edit".
        /// </summary>
        [DisplayName("EditCommand")]
        public ICommand EditCommand { get { return m_EditCommand; } }

        /// <summary>
        /// Same order as the value destroyers. ICommand does not extend IDisposable, so the old
        /// command is disposed only if its runtime type implements IDisposable; otherwise it is
        /// simply dropped.
        /// </summary>
        private void DestroyEditCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_EditCommand;
            m_EditCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("EditCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "Rename".
        /// </summary>
        [DisplayName("RenameCommand")]
        public ICommand RenameCommand { get { return m_RenameCommand; } }

        /// <summary>
        /// Clears RenameCommand, notifies, and disposes the old command only when it is disposable.
        /// </summary>
        private void DestroyRenameCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_RenameCommand;
            m_RenameCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("RenameCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "EditMultiPlanes".
        /// </summary>
        [DisplayName("EditMultiPlanesCommand")]
        public ICommand EditMultiPlanesCommand { get { return m_EditMultiPlanesCommand; } }

        /// <summary>
        /// Tears down EditMultiPlanesCommand in the flag, clear, notify, dispose order.
        /// </summary>
        private void DestroyEditMultiPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_EditMultiPlanesCommand;
            m_EditMultiPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("EditMultiPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "Duplicate".
        /// </summary>
        [DisplayName("DuplicateCommand")]
        public ICommand DuplicateCommand { get { return m_DuplicateCommand; } }

        /// <summary>
        /// Same teardown for DuplicateCommand. A second call finds null, the pattern match fails,
        /// and nothing is disposed.
        /// </summary>
        private void DestroyDuplicateCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DuplicateCommand;
            m_DuplicateCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DuplicateCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DeleteSelected".
        /// </summary>
        [DisplayName("DeleteSelectedCommand")]
        public ICommand DeleteSelectedCommand { get { return m_DeleteSelectedCommand; } }

        /// <summary>
        /// Tears down DeleteSelectedCommand. Buttons bound to it receive a null command after the
        /// notification.
        /// </summary>
        private void DestroyDeleteSelectedCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DeleteSelectedCommand;
            m_DeleteSelectedCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DeleteSelectedCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DeleteAllUnused".
        /// </summary>
        [DisplayName("DeleteAllUnusedCommand")]
        public ICommand DeleteAllUnusedCommand { get { return m_DeleteAllUnusedCommand; } }

        /// <summary>
        /// Same teardown for DeleteAllUnusedCommand.
        /// </summary>
        private void DestroyDeleteAllUnusedCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DeleteAllUnusedCommand;
            m_DeleteAllUnusedCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DeleteAllUnusedCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "SetAssignment". The assignment state itself is held in the
        /// IsGview, IsWcs, IsCplane and IsTplane wrappers.
        /// </summary>
        [DisplayName("SetAssignmentCommand")]
        public ICommand SetAssignmentCommand { get { return m_SetAssignmentCommand; } }

        /// <summary>
        /// Tears down SetAssignmentCommand only. The four flag wrappers have their own destroyers.
        /// </summary>
        private void DestroySetAssignmentCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_SetAssignmentCommand;
            m_SetAssignmentCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("SetAssignmentCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "SetColor". The Color wrapper is a separate member with its
        /// own destroyer.
        /// </summary>
        [DisplayName("SetColorCommand")]
        public ICommand SetColorCommand { get { return m_SetColorCommand; } }

        /// <summary>
        /// Same teardown for SetColorCommand.
        /// </summary>
        private void DestroySetColorCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_SetColorCommand;
            m_SetColorCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("SetColorCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "RotateIncremental".
        /// </summary>
        [DisplayName("RotateIncrementalCommand")]
        public ICommand RotateIncrementalCommand { get { return m_RotateIncrementalCommand; } }

        /// <summary>
        /// Same teardown for RotateIncrementalCommand.
        /// </summary>
        private void DestroyRotateIncrementalCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_RotateIncrementalCommand;
            m_RotateIncrementalCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("RotateIncrementalCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "FitOrigin".
        /// </summary>
        [DisplayName("FitOriginCommand")]
        public ICommand FitOriginCommand { get { return m_FitOriginCommand; } }

        /// <summary>
        /// Same teardown for FitOriginCommand.
        /// </summary>
        private void DestroyFitOriginCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_FitOriginCommand;
            m_FitOriginCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("FitOriginCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "SelectRelatedLinkedPlanes".
        /// </summary>
        [DisplayName("SelectRelatedLinkedPlanesCommand")]
        public ICommand SelectRelatedLinkedPlanesCommand { get { return m_SelectRelatedLinkedPlanesCommand; } }

        /// <summary>
        /// Same teardown for SelectRelatedLinkedPlanesCommand.
        /// </summary>
        private void DestroySelectRelatedLinkedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_SelectRelatedLinkedPlanesCommand;
            m_SelectRelatedLinkedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("SelectRelatedLinkedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "GroupSelectedPlanes".
        /// </summary>
        [DisplayName("GroupSelectedPlanesCommand")]
        public ICommand GroupSelectedPlanesCommand { get { return m_GroupSelectedPlanesCommand; } }

        /// <summary>
        /// Same teardown for GroupSelectedPlanesCommand.
        /// </summary>
        private void DestroyGroupSelectedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_GroupSelectedPlanesCommand;
            m_GroupSelectedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("GroupSelectedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "UngroupSelectedPlanes".
        /// </summary>
        [DisplayName("UngroupSelectedPlanesCommand")]
        public ICommand UngroupSelectedPlanesCommand { get { return m_UngroupSelectedPlanesCommand; } }

        /// <summary>
        /// Same teardown for UngroupSelectedPlanesCommand.
        /// </summary>
        private void DestroyUngroupSelectedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_UngroupSelectedPlanesCommand;
            m_UngroupSelectedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("UngroupSelectedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "ToggleLockSelectedPlanes".
        /// </summary>
        [DisplayName("ToggleLockSelectedPlanesCommand")]
        public ICommand ToggleLockSelectedPlanesCommand { get { return m_ToggleLockSelectedPlanesCommand; } }

        /// <summary>
        /// Same teardown for ToggleLockSelectedPlanesCommand. The IsLocked wrapper is destroyed
        /// separately.
        /// </summary>
        private void DestroyToggleLockSelectedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_ToggleLockSelectedPlanesCommand;
            m_ToggleLockSelectedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("ToggleLockSelectedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "LockAllPlanes".
        /// </summary>
        [DisplayName("LockAllPlanesCommand")]
        public ICommand LockAllPlanesCommand { get { return m_LockAllPlanesCommand; } }

        /// <summary>
        /// Same teardown for LockAllPlanesCommand.
        /// </summary>
        private void DestroyLockAllPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_LockAllPlanesCommand;
            m_LockAllPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("LockAllPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "UnlockAllPlanes".
        /// </summary>
        [DisplayName("UnlockAllPlanesCommand")]
        public ICommand UnlockAllPlanesCommand { get { return m_UnlockAllPlanesCommand; } }

        /// <summary>
        /// Same teardown for UnlockAllPlanesCommand.
        /// </summary>
        private void DestroyUnlockAllPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_UnlockAllPlanesCommand;
            m_UnlockAllPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("UnlockAllPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "LinkSelectedPlanes".
        /// </summary>
        [DisplayName("LinkSelectedPlanesCommand")]
        public ICommand LinkSelectedPlanesCommand { get { return m_LinkSelectedPlanesCommand; } }

        /// <summary>
        /// Same teardown for LinkSelectedPlanesCommand. This does not touch LinkedParent or
        /// LinkedChildren, which have their own destroyers.
        /// </summary>
        private void DestroyLinkSelectedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_LinkSelectedPlanesCommand;
            m_LinkSelectedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("LinkSelectedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "UnlinkSelectedPlanes".
        /// </summary>
        [DisplayName("UnlinkSelectedPlanesCommand")]
        public ICommand UnlinkSelectedPlanesCommand { get { return m_UnlinkSelectedPlanesCommand; } }

        /// <summary>
        /// Same teardown for UnlinkSelectedPlanesCommand.
        /// </summary>
        private void DestroyUnlinkSelectedPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_UnlinkSelectedPlanesCommand;
            m_UnlinkSelectedPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("UnlinkSelectedPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "UnlinkAllPlanes".
        /// </summary>
        [DisplayName("UnlinkAllPlanesCommand")]
        public ICommand UnlinkAllPlanesCommand { get { return m_UnlinkAllPlanesCommand; } }

        /// <summary>
        /// Same teardown for UnlinkAllPlanesCommand.
        /// </summary>
        private void DestroyUnlinkAllPlanesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_UnlinkAllPlanesCommand;
            m_UnlinkAllPlanesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("UnlinkAllPlanesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DisplayAllPlaneGnomons".
        /// </summary>
        [DisplayName("DisplayAllPlaneGnomonsCommand")]
        public ICommand DisplayAllPlaneGnomonsCommand { get { return m_DisplayAllPlaneGnomonsCommand; } }

        /// <summary>
        /// Same teardown for DisplayAllPlaneGnomonsCommand. The IsGnomonVisible wrapper has its own
        /// destroyer.
        /// </summary>
        private void DestroyDisplayAllPlaneGnomonsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DisplayAllPlaneGnomonsCommand;
            m_DisplayAllPlaneGnomonsCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DisplayAllPlaneGnomonsCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DisplaySelectedPlaneGnomons".
        /// </summary>
        [DisplayName("DisplaySelectedPlaneGnomonsCommand")]
        public ICommand DisplaySelectedPlaneGnomonsCommand { get { return m_DisplaySelectedPlaneGnomonsCommand; } }

        /// <summary>
        /// Same teardown for DisplaySelectedPlaneGnomonsCommand.
        /// </summary>
        private void DestroyDisplaySelectedPlaneGnomonsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DisplaySelectedPlaneGnomonsCommand;
            m_DisplaySelectedPlaneGnomonsCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DisplaySelectedPlaneGnomonsCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "HideAllPlaneGnomons".
        /// </summary>
        [DisplayName("HideAllPlaneGnomonsCommand")]
        public ICommand HideAllPlaneGnomonsCommand { get { return m_HideAllPlaneGnomonsCommand; } }

        /// <summary>
        /// Same teardown for HideAllPlaneGnomonsCommand.
        /// </summary>
        private void DestroyHideAllPlaneGnomonsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_HideAllPlaneGnomonsCommand;
            m_HideAllPlaneGnomonsCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("HideAllPlaneGnomonsCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "SetCoordinateDisplay". The chosen value lives in the
        /// DisplayCoordinateAs editor.
        /// </summary>
        [DisplayName("SetCoordinateDisplayCommand")]
        public ICommand SetCoordinateDisplayCommand { get { return m_SetCoordinateDisplayCommand; } }

        /// <summary>
        /// Same teardown for SetCoordinateDisplayCommand.
        /// </summary>
        private void DestroySetCoordinateDisplayCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_SetCoordinateDisplayCommand;
            m_SetCoordinateDisplayCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("SetCoordinateDisplayCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "CreateRelativePlane".
        /// </summary>
        [DisplayName("CreateRelativePlaneCommand")]
        public ICommand CreateRelativePlaneCommand { get { return m_CreateRelativePlaneCommand; } }

        /// <summary>
        /// Same teardown for CreateRelativePlaneCommand.
        /// </summary>
        private void DestroyCreateRelativePlaneCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_CreateRelativePlaneCommand;
            m_CreateRelativePlaneCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("CreateRelativePlaneCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "GetUniqueWorkOffset". The current value is in the WorkOffset
        /// int wrapper.
        /// </summary>
        [DisplayName("GetUniqueWorkOffsetCommand")]
        public ICommand GetUniqueWorkOffsetCommand { get { return m_GetUniqueWorkOffsetCommand; } }

        /// <summary>
        /// Same teardown for GetUniqueWorkOffsetCommand.
        /// </summary>
        private void DestroyGetUniqueWorkOffsetCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_GetUniqueWorkOffsetCommand;
            m_GetUniqueWorkOffsetCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("GetUniqueWorkOffsetCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "ResetOrigin". The origin values are in the X, Y and Z
        /// wrappers.
        /// </summary>
        [DisplayName("ResetOriginCommand")]
        public ICommand ResetOriginCommand { get { return m_ResetOriginCommand; } }

        /// <summary>
        /// Same teardown for ResetOriginCommand.
        /// </summary>
        private void DestroyResetOriginCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_ResetOriginCommand;
            m_ResetOriginCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("ResetOriginCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "SelectOrigin".
        /// </summary>
        [DisplayName("SelectOriginCommand")]
        public ICommand SelectOriginCommand { get { return m_SelectOriginCommand; } }

        /// <summary>
        /// Same teardown for SelectOriginCommand.
        /// </summary>
        private void DestroySelectOriginCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_SelectOriginCommand;
            m_SelectOriginCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("SelectOriginCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "ToggleExpansion".
        /// </summary>
        [DisplayName("ToggleExpansionCommand")]
        public ICommand ToggleExpansionCommand { get { return m_ToggleExpansionCommand; } }

        /// <summary>
        /// Same teardown for ToggleExpansionCommand.
        /// </summary>
        private void DestroyToggleExpansionCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_ToggleExpansionCommand;
            m_ToggleExpansionCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("ToggleExpansionCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }


        /// <summary>
        /// The debug commands keep the full DebugContextMenu prefix in both the host name and the
        /// property name. Only the Command suffix is added.
        /// </summary>
        [DisplayName("DebugContextMenuCreateFromSystemMatricesCommand")]
        public ICommand DebugContextMenuCreateFromSystemMatricesCommand { get { return m_DebugContextMenuCreateFromSystemMatricesCommand; } }

        /// <summary>
        /// Same teardown as every command destroyer, for
        /// DebugContextMenuCreateFromSystemMatricesCommand.
        /// </summary>
        private void DestroyDebugContextMenuCreateFromSystemMatricesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCreateFromSystemMatricesCommand;
            m_DebugContextMenuCreateFromSystemMatricesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCreateFromSystemMatricesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCreateFromNCI".
        /// </summary>
        [DisplayName("DebugContextMenuCreateFromNCICommand")]
        public ICommand DebugContextMenuCreateFromNCICommand { get { return m_DebugContextMenuCreateFromNCICommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCreateFromNCICommand.
        /// </summary>
        private void DestroyDebugContextMenuCreateFromNCICommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCreateFromNCICommand;
            m_DebugContextMenuCreateFromNCICommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCreateFromNCICommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCreateOnSelectedArcs".
        /// </summary>
        [DisplayName("DebugContextMenuCreateOnSelectedArcsCommand")]
        public ICommand DebugContextMenuCreateOnSelectedArcsCommand { get { return m_DebugContextMenuCreateOnSelectedArcsCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCreateOnSelectedArcsCommand.
        /// </summary>
        private void DestroyDebugContextMenuCreateOnSelectedArcsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCreateOnSelectedArcsCommand;
            m_DebugContextMenuCreateOnSelectedArcsCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCreateOnSelectedArcsCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCreateOnHolesInSolid".
        /// </summary>
        [DisplayName("DebugContextMenuCreateOnHolesInSolidCommand")]
        public ICommand DebugContextMenuCreateOnHolesInSolidCommand { get { return m_DebugContextMenuCreateOnHolesInSolidCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCreateOnHolesInSolidCommand.
        /// </summary>
        private void DestroyDebugContextMenuCreateOnHolesInSolidCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCreateOnHolesInSolidCommand;
            m_DebugContextMenuCreateOnHolesInSolidCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCreateOnHolesInSolidCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCreatePointOnSelectedPlanesOrigin".
        /// </summary>
        [DisplayName("DebugContextMenuCreatePointOnSelectedPlanesOriginCommand")]
        public ICommand DebugContextMenuCreatePointOnSelectedPlanesOriginCommand { get { return m_DebugContextMenuCreatePointOnSelectedPlanesOriginCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCreatePointOnSelectedPlanesOriginCommand.
        /// </summary>
        private void DestroyDebugContextMenuCreatePointOnSelectedPlanesOriginCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCreatePointOnSelectedPlanesOriginCommand;
            m_DebugContextMenuCreatePointOnSelectedPlanesOriginCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCreatePointOnSelectedPlanesOriginCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuSysFileDisplay".
        /// </summary>
        [DisplayName("DebugContextMenuSysFileDisplayCommand")]
        public ICommand DebugContextMenuSysFileDisplayCommand { get { return m_DebugContextMenuSysFileDisplayCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuSysFileDisplayCommand.
        /// </summary>
        private void DestroyDebugContextMenuSysFileDisplayCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuSysFileDisplayCommand;
            m_DebugContextMenuSysFileDisplayCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuSysFileDisplayCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuSysFileClear".
        /// </summary>
        [DisplayName("DebugContextMenuSysFileClearCommand")]
        public ICommand DebugContextMenuSysFileClearCommand { get { return m_DebugContextMenuSysFileClearCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuSysFileClearCommand.
        /// </summary>
        private void DestroyDebugContextMenuSysFileClearCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuSysFileClearCommand;
            m_DebugContextMenuSysFileClearCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuSysFileClearCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuDebugLevel".
        /// </summary>
        [DisplayName("DebugContextMenuDebugLevelCommand")]
        public ICommand DebugContextMenuDebugLevelCommand { get { return m_DebugContextMenuDebugLevelCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuDebugLevelCommand.
        /// </summary>
        private void DestroyDebugContextMenuDebugLevelCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuDebugLevelCommand;
            m_DebugContextMenuDebugLevelCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuDebugLevelCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuWithMatchingMatrixOrigin".
        /// </summary>
        [DisplayName("DebugContextMenuWithMatchingMatrixOriginCommand")]
        public ICommand DebugContextMenuWithMatchingMatrixOriginCommand { get { return m_DebugContextMenuWithMatchingMatrixOriginCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuWithMatchingMatrixOriginCommand.
        /// </summary>
        private void DestroyDebugContextMenuWithMatchingMatrixOriginCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuWithMatchingMatrixOriginCommand;
            m_DebugContextMenuWithMatchingMatrixOriginCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuWithMatchingMatrixOriginCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuDebugWithMatchingMatrix".
        /// </summary>
        [DisplayName("DebugContextMenuDebugWithMatchingMatrixCommand")]
        public ICommand DebugContextMenuDebugWithMatchingMatrixCommand { get { return m_DebugContextMenuDebugWithMatchingMatrixCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuDebugWithMatchingMatrixCommand.
        /// </summary>
        private void DestroyDebugContextMenuDebugWithMatchingMatrixCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuDebugWithMatchingMatrixCommand;
            m_DebugContextMenuDebugWithMatchingMatrixCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuDebugWithMatchingMatrixCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuByEnteringEntityNumber".
        /// </summary>
        [DisplayName("DebugContextMenuByEnteringEntityNumberCommand")]
        public ICommand DebugContextMenuByEnteringEntityNumberCommand { get { return m_DebugContextMenuByEnteringEntityNumberCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuByEnteringEntityNumberCommand.
        /// </summary>
        private void DestroyDebugContextMenuByEnteringEntityNumberCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuByEnteringEntityNumberCommand;
            m_DebugContextMenuByEnteringEntityNumberCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuByEnteringEntityNumberCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuDisplaySystemMatrices".
        /// </summary>
        [DisplayName("DebugContextMenuDisplaySystemMatricesCommand")]
        public ICommand DebugContextMenuDisplaySystemMatricesCommand { get { return m_DebugContextMenuDisplaySystemMatricesCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuDisplaySystemMatricesCommand.
        /// </summary>
        private void DestroyDebugContextMenuDisplaySystemMatricesCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuDisplaySystemMatricesCommand;
            m_DebugContextMenuDisplaySystemMatricesCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuDisplaySystemMatricesCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuWorkOffsetUsage".
        /// </summary>
        [DisplayName("DebugContextMenuWorkOffsetUsageCommand")]
        public ICommand DebugContextMenuWorkOffsetUsageCommand { get { return m_DebugContextMenuWorkOffsetUsageCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuWorkOffsetUsageCommand.
        /// </summary>
        private void DestroyDebugContextMenuWorkOffsetUsageCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuWorkOffsetUsageCommand;
            m_DebugContextMenuWorkOffsetUsageCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuWorkOffsetUsageCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuRegenerate".
        /// </summary>
        [DisplayName("DebugContextMenuRegenerateCommand")]
        public ICommand DebugContextMenuRegenerateCommand { get { return m_DebugContextMenuRegenerateCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuRegenerateCommand.
        /// </summary>
        private void DestroyDebugContextMenuRegenerateCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuRegenerateCommand;
            m_DebugContextMenuRegenerateCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuRegenerateCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCompressArcViews".
        /// </summary>
        [DisplayName("DebugContextMenuCompressArcViewsCommand")]
        public ICommand DebugContextMenuCompressArcViewsCommand { get { return m_DebugContextMenuCompressArcViewsCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCompressArcViewsCommand.
        /// </summary>
        private void DestroyDebugContextMenuCompressArcViewsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCompressArcViewsCommand;
            m_DebugContextMenuCompressArcViewsCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCompressArcViewsCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuNCICaching".
        /// </summary>
        [DisplayName("DebugContextMenuNCICachingCommand")]
        public ICommand DebugContextMenuNCICachingCommand { get { return m_DebugContextMenuNCICachingCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuNCICachingCommand.
        /// </summary>
        private void DestroyDebugContextMenuNCICachingCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuNCICachingCommand;
            m_DebugContextMenuNCICachingCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuNCICachingCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCompareToDisk".
        /// </summary>
        [DisplayName("DebugContextMenuCompareToDiskCommand")]
        public ICommand DebugContextMenuCompareToDiskCommand { get { return m_DebugContextMenuCompareToDiskCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCompareToDiskCommand.
        /// </summary>
        private void DestroyDebugContextMenuCompareToDiskCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCompareToDiskCommand;
            m_DebugContextMenuCompareToDiskCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCompareToDiskCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuCCNCMachineCount".
        /// </summary>
        [DisplayName("DebugContextMenuCCNCMachineCountCommand")]
        public ICommand DebugContextMenuCCNCMachineCountCommand { get { return m_DebugContextMenuCCNCMachineCountCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuCCNCMachineCountCommand.
        /// </summary>
        private void DestroyDebugContextMenuCCNCMachineCountCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuCCNCMachineCountCommand;
            m_DebugContextMenuCCNCMachineCountCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuCCNCMachineCountCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuDatabaseSimpleList".
        /// </summary>
        [DisplayName("DebugContextMenuDatabaseSimpleListCommand")]
        public ICommand DebugContextMenuDatabaseSimpleListCommand { get { return m_DebugContextMenuDatabaseSimpleListCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuDatabaseSimpleListCommand.
        /// </summary>
        private void DestroyDebugContextMenuDatabaseSimpleListCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuDatabaseSimpleListCommand;
            m_DebugContextMenuDatabaseSimpleListCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuDatabaseSimpleListCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuAutoRename".
        /// </summary>
        [DisplayName("DebugContextMenuAutoRenameCommand")]
        public ICommand DebugContextMenuAutoRenameCommand { get { return m_DebugContextMenuAutoRenameCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuAutoRenameCommand.
        /// </summary>
        private void DestroyDebugContextMenuAutoRenameCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuAutoRenameCommand;
            m_DebugContextMenuAutoRenameCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuAutoRenameCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Backed by the host command "DebugContextMenuDumpXml". It is the last command the
        /// constructor creates.
        /// </summary>
        [DisplayName("DebugContextMenuDumpXmlCommand")]
        public ICommand DebugContextMenuDumpXmlCommand { get { return m_DebugContextMenuDumpXmlCommand; } }

        /// <summary>
        /// Same teardown for DebugContextMenuDumpXmlCommand, the last destroyer the constructor
        /// registers.
        /// </summary>
        private void DestroyDebugContextMenuDumpXmlCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand oldVal = m_DebugContextMenuDumpXmlCommand;
            m_DebugContextMenuDumpXmlCommand = null; // don't want any getters/setters to hit the old disposed object
            RaisePropertyChanged("DebugContextMenuDumpXmlCommand");
            if (oldVal is IDisposable disposable) disposable.Dispose();
            GC.KeepAlive(this);
        }

        #endregion

        #region Individual items for collections

        /// <summary>
        /// Thin wrapper that hands the native IEditableWorkOffsetDisplay pointer straight to
        /// WorkOffsetEditor. It adds only its own disposal override.
        /// </summary>
        public class EditableWorkOffsetDisplayViewModel : WorkOffsetEditor
        {
            /// <summary>
            /// Declared unsafe because it takes a raw pointer. The outer constructor supplies it by
            /// casting the result of GetModel("DisplayWorkOffsetAs").
            /// </summary>
            public unsafe EditableWorkOffsetDisplayViewModel(Cnc.Planes.Observable.IPlaneTreeItem.IEditableWorkOffsetDisplay* model)
                : base(model)
            {
            }

            #region IDisposable Implementation

            /// <summary>
            /// Set by the first Dispose(true). Later calls skip setting it again but still call
            /// base.Dispose.
            /// </summary>
            private Boolean m_IsDisposed = false;

            void ReleaseManagedResources()
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;
                }
            }

            void ReleaseNativeResources()
            {
            }

            /// <summary>
            /// With disposing true, the flag is set inside try so that base.Dispose(true) still
            /// runs in the finally block if that step throws. With disposing false, only
            /// base.Dispose(false) runs.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed)
                        {
                            m_IsDisposed = true;
                        }
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Same shape as the work offset wrapper, over CoordinateEditor and an
        /// IEditableCoordinateDisplay pointer.
        /// </summary>
        public class EditableCoordinateDisplayViewModel : CoordinateEditor
        {
            /// <summary>
            /// The outer constructor casts the result of GetModel("DisplayCoordinateAs") to this
            /// pointer type before calling here.
            /// </summary>
            public unsafe EditableCoordinateDisplayViewModel(Cnc.Planes.Observable.IPlaneTreeItem.IEditableCoordinateDisplay* model)
                : base(model)
            {
            }

            #region IDisposable Implementation

            /// <summary>
            /// Set by the first Dispose(true). It does not stop base.Dispose from running on later
            /// calls.
            /// </summary>
            private Boolean m_IsDisposed = false;

            void ReleaseManagedResources()
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;
                }
            }

            void ReleaseNativeResources()
            {
            }

            /// <summary>
            /// Disposal passes through to CoordinateEditor in a finally block on both the disposing
            /// and the finalizer path.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed)
                        {
                            m_IsDisposed = true;
                        }
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Same wrapper shape over AssignablePlaneAssignmentEditor, taking an
        /// IEditablePlaneAssignment pointer.
        /// </summary>
        public class EditablePlaneAssignmentViewModel : AssignablePlaneAssignmentEditor
        {
            /// <summary>
            /// Passes the native pointer to the base editor unchanged.
            /// </summary>
            public unsafe EditablePlaneAssignmentViewModel(Cnc.Planes.Observable.IPlaneTreeItem.IEditablePlaneAssignment* model)
                : base(model)
            {
            }

            #region IDisposable Implementation

            /// <summary>
            /// Set by the first Dispose(true).
            /// </summary>
            private Boolean m_IsDisposed = false;

            void ReleaseManagedResources()
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;
                }
            }

            void ReleaseNativeResources()
            {
            }

            /// <summary>
            /// The base editor's Dispose runs in a finally block on both paths, after the flag is
            /// set on the disposing path.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed)
                        {
                            m_IsDisposed = true;
                        }
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Same wrapper shape over DebugLevelEditor, taking an IEditableDebugLevel pointer.
        /// </summary>
        public class EditableDebugLevelViewModel : DebugLevelEditor
        {
            /// <summary>
            /// Passes the native pointer to DebugLevelEditor unchanged.
            /// </summary>
            public unsafe EditableDebugLevelViewModel(Cnc.Planes.Observable.IPlaneTreeItem.IEditableDebugLevel* model)
                : base(model)
            {
            }

            #region IDisposable Implementation

            /// <summary>
            /// Set by the first Dispose(true).
            /// </summary>
            private Boolean m_IsDisposed = false;

            void ReleaseManagedResources()
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;
                }
            }

            void ReleaseNativeResources()
            {
            }

            /// <summary>
            /// As in the other nested editors, base.Dispose runs in a finally block, so it is
            /// reached even if the flag step throws.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed)
                        {
                            m_IsDisposed = true;
                        }
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Same disposal pattern, over IconStateEditor. It is held in m_IconStateAs and
        /// disposed by DestroyIconStateAsProperty.
        /// </summary>
        public class EditableIconStateViewModel : IconStateEditor
        {
            /// <summary>
            /// The outer constructor casts the result of GetModel("IconStateAs") to this pointer
            /// type before calling here.
            /// </summary>
            public unsafe EditableIconStateViewModel(Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState* model)
                : base(model)
            {
            }

            #region IDisposable Implementation

            /// <summary>
            /// Set by the first Dispose(true).
            /// </summary>
            private Boolean m_IsDisposed = false;

            void ReleaseManagedResources()
            {
                if (!m_IsDisposed)
                {
                    m_IsDisposed = true;
                }
            }

            void ReleaseNativeResources()
            {
            }

            /// <summary>
            /// The disposing path sets the flag and then calls IconStateEditor's Dispose in a
            /// finally block. The finalizer path goes straight to the base.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed)
                        {
                            m_IsDisposed = true;
                        }
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
                else
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(disposing);
                    }
                }
            }

            #endregion
        }

        #endregion

        #region IDisposable.Dispose

        /// <summary>
        /// The nested finally blocks fix the teardown order: set the flag, then run
        /// base.Dispose(true), then release the native handle. The handle is released even if
        /// base.Dispose throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // On a repeated call this block is skipped, but the finally blocks below still
                    // run base.Dispose and the handle's Dispose again.
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    try
                    {
                        base.Dispose(disposing);
                    }
                    finally
                    {
                        // Runs last, so the base's cleanup happens while the handle still holds
                        // the native item.
                        m_spNativeModel.Dispose();
                    }
                }
            }
            else
            {
                // Finalizer path: only base.Dispose(false) runs, and m_spNativeModel is not
                // touched here.
                try
                {
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #endregion

        /// <summary>
        /// The base receives the same pointer viewed as ITreeItem*. The body dereferences
        /// m_pModelProxy, a base member, from its second statement on, so it must be valid once the
        /// base constructor returns. Each wrapper or command is created immediately before its
        /// destroyer is registered.
        /// </summary>
        public unsafe PlaneTreeItemViewModel(Cnc.Planes.Observable.IPlaneTreeItem* model)
            : base((Cnc.Common.Observable.ITreeItem*)model)
        {
            // Created before any sub-model. It is the only field that Dispose(true) releases
            // directly.
            m_spNativeModel = new PlaneTreeItemHandle(model);
            // The GetModel key matches the public property name ShowLockedIcon. Keep the property
            // name and its destroyer's event string in step, or bindings will miss the null
            // notification.
            m_ShowLockedIcon = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("ShowLockedIcon"));
            RegisterPropertyDestroyer(DestroyShowLockedIconProperty);
            m_IsLocked = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsLocked"));
            RegisterPropertyDestroyer(DestroyIsLockedProperty);
            m_IsReserved = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsReserved"));
            RegisterPropertyDestroyer(DestroyIsReservedProperty);
            m_IsGnomonVisible = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsGnomonVisible"));
            RegisterPropertyDestroyer(DestroyIsGnomonVisibleProperty);
            m_IsSectionViewActive = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsSectionViewActive"));
            RegisterPropertyDestroyer(DestroyIsSectionViewActiveProperty);
            // The WorkOffset sub-model is wrapped as an int. The origin axes below are wrapped as
            // doubles.
            m_WorkOffset = new ManagedUI.Interop.EditableIntViewModel(m_pModelProxy->GetModel("WorkOffset"));
            RegisterPropertyDestroyer(DestroyWorkOffsetProperty);
            m_XOrigin = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("XOrigin"));
            RegisterPropertyDestroyer(DestroyXOriginProperty);
            m_YOrigin = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("YOrigin"));
            RegisterPropertyDestroyer(DestroyYOriginProperty);
            m_ZOrigin = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("ZOrigin"));
            RegisterPropertyDestroyer(DestroyZOriginProperty);
            m_IsGview = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsGview"));
            RegisterPropertyDestroyer(DestroyIsGviewProperty);
            m_IsWcs = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsWcs"));
            RegisterPropertyDestroyer(DestroyIsWcsProperty);
            m_IsCplane = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsCplane"));
            RegisterPropertyDestroyer(DestroyIsCplaneProperty);
            m_IsTplane = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsTplane"));
            RegisterPropertyDestroyer(DestroyIsTplaneProperty);
            // The enum editors need GetModel's result cast to their own native interface pointer.
            // The bool, int, double, string and color wrappers take the result as it comes.
            m_DisplayWorkOffsetAs = new PlaneTreeItemViewModel.EditableWorkOffsetDisplayViewModel((Cnc.Planes.Observable.IPlaneTreeItem.IEditableWorkOffsetDisplay*)m_pModelProxy->GetModel("DisplayWorkOffsetAs"));
            RegisterPropertyDestroyer(DestroyDisplayWorkOffsetAsProperty);
            m_DisplayCoordinateAs = new PlaneTreeItemViewModel.EditableCoordinateDisplayViewModel((Cnc.Planes.Observable.IPlaneTreeItem.IEditableCoordinateDisplay*)m_pModelProxy->GetModel("DisplayCoordinateAs"));
            RegisterPropertyDestroyer(DestroyDisplayCoordinateAsProperty);
            m_IconStateAs = new PlaneTreeItemViewModel.EditableIconStateViewModel((Cnc.Planes.Observable.IPlaneTreeItem.IEditableIconState*)m_pModelProxy->GetModel("IconStateAs"));
            RegisterPropertyDestroyer(DestroyIconStateAsProperty);
            m_IsAssociativeOrigin = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsAssociativeOrigin"));
            RegisterPropertyDestroyer(DestroyIsAssociativeOriginProperty);
            m_IsAssociativeOrientation = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("IsAssociativeOrientation"));
            RegisterPropertyDestroyer(DestroyIsAssociativeOrientationProperty);
            // Comment is the only string wrapper, and Color below is the only color wrapper.
            m_Comment = new ManagedUI.Interop.EditableStringViewModel(m_pModelProxy->GetModel("Comment"));
            RegisterPropertyDestroyer(DestroyCommentProperty);
            m_Color = new ManagedUI.Interop.EditableColorViewModel(m_pModelProxy->GetModel("Color"));
            RegisterPropertyDestroyer(DestroyColorProperty);
            // Only the destroyer is registered for LinkedParent. The wrapper is built later by its
            // getter, so m_LinkedParent is still null at this point.
            RegisterPropertyDestroyer(DestroyLinkedParentProperty);
            // The base method assigns m_LinkedChildren through the ref argument, from the native
            // collection pointer found under "LinkedChildren".
            CreatePlaneTreeItemCollection(ref m_LinkedChildren, (Cnc.Planes.Observable.IPlaneTreeItemCollection*)m_pModelProxy->GetModel("LinkedChildren"));
            // Enum.GetValues returns an array of the enum's own type, so the cast holds. Because
            // the field starts as null, this assignment raises DisplayWorkOffsets once.
            DisplayWorkOffsets = (PlaneTreeItemViewModel.WorkOffsetDisplay[])Enum.GetValues(typeof(PlaneTreeItemViewModel.WorkOffsetDisplay));
            DisplayCoordinates = (PlaneTreeItemViewModel.CoordinateDisplay[])Enum.GetValues(typeof(PlaneTreeItemViewModel.CoordinateDisplay));
            // Registered after the two option lists, though the collection was created before
            // them. The option lists themselves get no destroyer.
            RegisterPropertyDestroyer(DestroyLinkedChildrenProperty);
            // Each command is fetched by its host name through the model proxy, and the property
            // adds the Command suffix: "Edit" is exposed as EditCommand.
            m_EditCommand = HostCommand.Create(m_pModelProxy, "Edit");
            RegisterPropertyDestroyer(DestroyEditCommandProperty);
            m_RenameCommand = HostCommand.Create(m_pModelProxy, "Rename");
            RegisterPropertyDestroyer(DestroyRenameCommandProperty);
            m_EditMultiPlanesCommand = HostCommand.Create(m_pModelProxy, "EditMultiPlanes");
            RegisterPropertyDestroyer(DestroyEditMultiPlanesCommandProperty);
            m_DuplicateCommand = HostCommand.Create(m_pModelProxy, "Duplicate");
            RegisterPropertyDestroyer(DestroyDuplicateCommandProperty);
            m_DeleteSelectedCommand = HostCommand.Create(m_pModelProxy, "DeleteSelected");
            RegisterPropertyDestroyer(DestroyDeleteSelectedCommandProperty);
            m_DeleteAllUnusedCommand = HostCommand.Create(m_pModelProxy, "DeleteAllUnused");
            RegisterPropertyDestroyer(DestroyDeleteAllUnusedCommandProperty);
            m_SetAssignmentCommand = HostCommand.Create(m_pModelProxy, "SetAssignment");
            RegisterPropertyDestroyer(DestroySetAssignmentCommandProperty);
            m_SetColorCommand = HostCommand.Create(m_pModelProxy, "SetColor");
            RegisterPropertyDestroyer(DestroySetColorCommandProperty);
            m_RotateIncrementalCommand = HostCommand.Create(m_pModelProxy, "RotateIncremental");
            RegisterPropertyDestroyer(DestroyRotateIncrementalCommandProperty);
            m_FitOriginCommand = HostCommand.Create(m_pModelProxy, "FitOrigin");
            RegisterPropertyDestroyer(DestroyFitOriginCommandProperty);
            m_SelectRelatedLinkedPlanesCommand = HostCommand.Create(m_pModelProxy, "SelectRelatedLinkedPlanes");
            RegisterPropertyDestroyer(DestroySelectRelatedLinkedPlanesCommandProperty);
            m_GroupSelectedPlanesCommand = HostCommand.Create(m_pModelProxy, "GroupSelectedPlanes");
            RegisterPropertyDestroyer(DestroyGroupSelectedPlanesCommandProperty);
            m_UngroupSelectedPlanesCommand = HostCommand.Create(m_pModelProxy, "UngroupSelectedPlanes");
            RegisterPropertyDestroyer(DestroyUngroupSelectedPlanesCommandProperty);
            m_ToggleLockSelectedPlanesCommand = HostCommand.Create(m_pModelProxy, "ToggleLockSelectedPlanes");
            RegisterPropertyDestroyer(DestroyToggleLockSelectedPlanesCommandProperty);
            m_LockAllPlanesCommand = HostCommand.Create(m_pModelProxy, "LockAllPlanes");
            RegisterPropertyDestroyer(DestroyLockAllPlanesCommandProperty);
            m_UnlockAllPlanesCommand = HostCommand.Create(m_pModelProxy, "UnlockAllPlanes");
            RegisterPropertyDestroyer(DestroyUnlockAllPlanesCommandProperty);
            m_LinkSelectedPlanesCommand = HostCommand.Create(m_pModelProxy, "LinkSelectedPlanes");
            RegisterPropertyDestroyer(DestroyLinkSelectedPlanesCommandProperty);
            m_UnlinkSelectedPlanesCommand = HostCommand.Create(m_pModelProxy, "UnlinkSelectedPlanes");
            RegisterPropertyDestroyer(DestroyUnlinkSelectedPlanesCommandProperty);
            m_UnlinkAllPlanesCommand = HostCommand.Create(m_pModelProxy, "UnlinkAllPlanes");
            RegisterPropertyDestroyer(DestroyUnlinkAllPlanesCommandProperty);
            m_DisplayAllPlaneGnomonsCommand = HostCommand.Create(m_pModelProxy, "DisplayAllPlaneGnomons");
            RegisterPropertyDestroyer(DestroyDisplayAllPlaneGnomonsCommandProperty);
            m_DisplaySelectedPlaneGnomonsCommand = HostCommand.Create(m_pModelProxy, "DisplaySelectedPlaneGnomons");
            RegisterPropertyDestroyer(DestroyDisplaySelectedPlaneGnomonsCommandProperty);
            m_HideAllPlaneGnomonsCommand = HostCommand.Create(m_pModelProxy, "HideAllPlaneGnomons");
            RegisterPropertyDestroyer(DestroyHideAllPlaneGnomonsCommandProperty);
            m_SetCoordinateDisplayCommand = HostCommand.Create(m_pModelProxy, "SetCoordinateDisplay");
            RegisterPropertyDestroyer(DestroySetCoordinateDisplayCommandProperty);
            m_CreateRelativePlaneCommand = HostCommand.Create(m_pModelProxy, "CreateRelativePlane");
            RegisterPropertyDestroyer(DestroyCreateRelativePlaneCommandProperty);
            m_GetUniqueWorkOffsetCommand = HostCommand.Create(m_pModelProxy, "GetUniqueWorkOffset");
            RegisterPropertyDestroyer(DestroyGetUniqueWorkOffsetCommandProperty);
            m_ResetOriginCommand = HostCommand.Create(m_pModelProxy, "ResetOrigin");
            RegisterPropertyDestroyer(DestroyResetOriginCommandProperty);
            m_SelectOriginCommand = HostCommand.Create(m_pModelProxy, "SelectOrigin");
            RegisterPropertyDestroyer(DestroySelectOriginCommandProperty);
            m_ToggleExpansionCommand = HostCommand.Create(m_pModelProxy, "ToggleExpansion");
            RegisterPropertyDestroyer(DestroyToggleExpansionCommandProperty);
            // The debug context-menu commands follow the same create-then-register pairing as the
            // commands above.
            m_DebugContextMenuCreateFromSystemMatricesCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCreateFromSystemMatrices");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCreateFromSystemMatricesCommandProperty);
            m_DebugContextMenuCreateFromNCICommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCreateFromNCI");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCreateFromNCICommandProperty);
            m_DebugContextMenuCreateOnSelectedArcsCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCreateOnSelectedArcs");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCreateOnSelectedArcsCommandProperty);
            m_DebugContextMenuCreateOnHolesInSolidCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCreateOnHolesInSolid");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCreateOnHolesInSolidCommandProperty);
            m_DebugContextMenuCreatePointOnSelectedPlanesOriginCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCreatePointOnSelectedPlanesOrigin");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCreatePointOnSelectedPlanesOriginCommandProperty);
            m_DebugContextMenuSysFileDisplayCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuSysFileDisplay");
            RegisterPropertyDestroyer(DestroyDebugContextMenuSysFileDisplayCommandProperty);
            m_DebugContextMenuSysFileClearCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuSysFileClear");
            RegisterPropertyDestroyer(DestroyDebugContextMenuSysFileClearCommandProperty);
            m_DebugContextMenuDebugLevelCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuDebugLevel");
            RegisterPropertyDestroyer(DestroyDebugContextMenuDebugLevelCommandProperty);
            m_DebugContextMenuWithMatchingMatrixOriginCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuWithMatchingMatrixOrigin");
            RegisterPropertyDestroyer(DestroyDebugContextMenuWithMatchingMatrixOriginCommandProperty);
            m_DebugContextMenuDebugWithMatchingMatrixCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuDebugWithMatchingMatrix");
            RegisterPropertyDestroyer(DestroyDebugContextMenuDebugWithMatchingMatrixCommandProperty);
            m_DebugContextMenuByEnteringEntityNumberCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuByEnteringEntityNumber");
            RegisterPropertyDestroyer(DestroyDebugContextMenuByEnteringEntityNumberCommandProperty);
            m_DebugContextMenuDisplaySystemMatricesCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuDisplaySystemMatrices");
            RegisterPropertyDestroyer(DestroyDebugContextMenuDisplaySystemMatricesCommandProperty);
            m_DebugContextMenuWorkOffsetUsageCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuWorkOffsetUsage");
            RegisterPropertyDestroyer(DestroyDebugContextMenuWorkOffsetUsageCommandProperty);
            m_DebugContextMenuRegenerateCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuRegenerate");
            RegisterPropertyDestroyer(DestroyDebugContextMenuRegenerateCommandProperty);
            m_DebugContextMenuCompressArcViewsCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCompressArcViews");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCompressArcViewsCommandProperty);
            m_DebugContextMenuNCICachingCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuNCICaching");
            RegisterPropertyDestroyer(DestroyDebugContextMenuNCICachingCommandProperty);
            m_DebugContextMenuCompareToDiskCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCompareToDisk");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCompareToDiskCommandProperty);
            m_DebugContextMenuCCNCMachineCountCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuCCNCMachineCount");
            RegisterPropertyDestroyer(DestroyDebugContextMenuCCNCMachineCountCommandProperty);
            m_DebugContextMenuDatabaseSimpleListCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuDatabaseSimpleList");
            RegisterPropertyDestroyer(DestroyDebugContextMenuDatabaseSimpleListCommandProperty);
            m_DebugContextMenuAutoRenameCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuAutoRename");
            RegisterPropertyDestroyer(DestroyDebugContextMenuAutoRenameCommandProperty);
            // Last pair. This class disposes its wrappers and commands only inside destroyers, so
            // any new member needs both its create call and its RegisterPropertyDestroyer call.
            m_DebugContextMenuDumpXmlCommand = HostCommand.Create(m_pModelProxy, "DebugContextMenuDumpXml");
            RegisterPropertyDestroyer(DestroyDebugContextMenuDumpXmlCommandProperty);
        }

        /// <summary>
        /// Each getter from here to Color returns its field as is, which is null after the matching
        /// destroyer has run. None of them builds anything lazily, unlike LinkedParent.
        /// </summary>
        public ManagedUI.Interop.EditableBoolViewModel ShowLockedIcon
        {
            get { return m_ShowLockedIcon; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsLocked
        {
            get { return m_IsLocked; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsReserved
        {
            get { return m_IsReserved; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsGnomonVisible
        {
            get { return m_IsGnomonVisible; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsSectionViewActive
        {
            get { return m_IsSectionViewActive; }
        }

        /// <summary>
        /// Exposes the int wrapper over the WorkOffset sub-model. GetUniqueWorkOffsetCommand is the
        /// separate command that works with it.
        /// </summary>
        public ManagedUI.Interop.EditableIntViewModel WorkOffset
        {
            get { return m_WorkOffset; }
        }

        /// <summary>
        /// X, Y and Z each read their own double wrapper and can become null independently.
        /// </summary>
        public ManagedUI.Interop.EditableDoubleViewModel XOrigin
        {
            get { return m_XOrigin; }
        }

        public ManagedUI.Interop.EditableDoubleViewModel YOrigin
        {
            get { return m_YOrigin; }
        }

        public ManagedUI.Interop.EditableDoubleViewModel ZOrigin
        {
            get { return m_ZOrigin; }
        }

        /// <summary>
        /// The four assignment flags are exposed as separate bool wrappers, in the same order as
        /// the PlaneAssignment enum.
        /// </summary>
        public ManagedUI.Interop.EditableBoolViewModel IsGview
        {
            get { return m_IsGview; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsWcs
        {
            get { return m_IsWcs; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsCplane
        {
            get { return m_IsCplane; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsTplane
        {
            get { return m_IsTplane; }
        }

        /// <summary>
        /// Exposes the nested work offset editor. DisplayWorkOffsets supplies the Automatic and
        /// Manual choices for it.
        /// </summary>
        public PlaneTreeItemViewModel.EditableWorkOffsetDisplayViewModel DisplayWorkOffsetAs
        {
            get { return m_DisplayWorkOffsetAs; }
        }

        /// <summary>
        /// Exposes the nested coordinate editor. DisplayCoordinates supplies its four choices,
        /// Undefined included.
        /// </summary>
        public PlaneTreeItemViewModel.EditableCoordinateDisplayViewModel DisplayCoordinateAs
        {
            get { return m_DisplayCoordinateAs; }
        }

        /// <summary>
        /// Exposes the nested icon state editor. No option list is built for IconState here.
        /// </summary>
        public PlaneTreeItemViewModel.EditableIconStateViewModel IconStateAs
        {
            get { return m_IconStateAs; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsAssociativeOrigin
        {
            get { return m_IsAssociativeOrigin; }
        }

        public ManagedUI.Interop.EditableBoolViewModel IsAssociativeOrientation
        {
            get { return m_IsAssociativeOrientation; }
        }

        /// <summary>
        /// String wrapper over the Comment sub-model.
        /// </summary>
        public ManagedUI.Interop.EditableStringViewModel Comment
        {
            get { return m_Comment; }
        }

        /// <summary>
        /// Color wrapper over the Color sub-model.
        /// </summary>
        public ManagedUI.Interop.EditableColorViewModel Color
        {
            get { return m_Color; }
        }

        /// <summary>
        /// Built when first read: a linked parent lists this plane among its LinkedChildren, so
        /// building it with the plane would never end.
        /// </summary>
        public unsafe PlaneTreeItemViewModel LinkedParent
        {
            // Passes HostLink.Get the cached field by ref, the proxy, the key "LinkedParent", the
            // destroyer flag, and a factory that builds a new PlaneTreeItemViewModel from the raw
            // pointer. Because that factory calls this same constructor, the parent it creates
            // also leaves its own LinkedParent unbuilt.
            get { return HostLink.Get(ref m_LinkedParent, m_pModelProxy, "LinkedParent", m_InPropertyDestroyer, p => new PlaneTreeItemViewModel((Cnc.Planes.Observable.IPlaneTreeItem*)p)); }
        }

        /// <summary>
        /// Every notification this object raises passes through here, including those raised by the
        /// destroyers and the two option-list setters.
        /// </summary>
        public override void RaisePropertyChanged(string propertyName)
        {
            // Runs before the base raises the event. It gets m_LinkedParent by reference, so
            // HostLink.Changed can update or clear the cached parent first, using the same
            // "LinkedParent" key as the getter and the current destroyer flag.
            HostLink.Changed(ref m_LinkedParent, propertyName, "LinkedParent", m_InPropertyDestroyer);
            base.RaisePropertyChanged(propertyName);
        }
    }
}
