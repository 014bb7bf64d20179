/*
 * View model for one level node in a tree, layered on TreeItemViewModel and a native
 * ILevelTreeItem. The constructor builds every child object from the base's model proxy, looked up
 * by name: the Children collection of entity-summary items, four editable values and 21 host
 * commands, and registers a destroyer for each right after creating it. Every destroyer clears its
 * field, raises PropertyChanged for that name, then disposes the old object, so bindings see null
 * before the object is torn down. Dispose(true) runs the base dispose and then releases the
 * NativeLevelTreeItemHandle in a finally.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Cnc.Levels.Observable;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Common;

namespace ZalvoBex.ViewModels.Levels
{
public class LevelTreeItemViewModel : TreeItemViewModel
{
	/// <summary>
	/// Becomes true on the first Dispose(true) call and stays true.
	/// </summary>
	private bool m_IsDisposed;

	/// <summary>
	/// Null until the constructor fills it through CreateTreeItemCollection, and null again once
	/// DestroyChildrenProperty has run.
	/// </summary>
	private TreeItemViewModelCollection m_Children;

	private EditableIntViewModel m_LevelNumber;

	private EditableBoolViewModel m_IsActiveLevel;

	private EditableBoolViewModel m_IsLevelVisible;

	private EditableIntViewModel m_EntityCount;

	/// <summary>
	/// Each of the 21 command fields is filled by HostCommand.Create from the model proxy and a
	/// host command name, exposed read-only, and set back to null by its destroyer.
	/// </summary>
	private ICommand m_RenameCommand;

	private ICommand m_RenumberCommand;

	private ICommand m_MakeActiveCommand;

	private ICommand m_ToggleVisibilityCommand;

	private ICommand m_GroupSelectedLevelsCommand;

	private ICommand m_UngroupSelectedLevelsCommand;

	private ICommand m_SelectAllEntitiesCommand;

	private ICommand m_UnselectAllEntitiesCommand;

	private ICommand m_CutEntitiesCommand;

	private ICommand m_CopyEntitiesCommand;

	private ICommand m_PasteEntitiesCommand;

	private ICommand m_DeleteSelectedLevelCommand;

	private ICommand m_CopySelectedEntitiesCommand;

	private ICommand m_MoveSelectedEntitiesCommand;

	private ICommand m_RefreshLevelsListCommand;

	private ICommand m_ClearSelectedEmptyLevelsCommand;

	private ICommand m_ClearUnnamedEmptyLevelsCommand;

	private ICommand m_ClearAllEmptyLevelsCommand;

	private ICommand m_ImportNamedLevelsCommand;

	private ICommand m_ExportNamedLevelsCommand;

	private ICommand m_ToggleExpansionCommand;

	/// <summary>
	/// Native block for the ILevelTreeItem; released only on Dispose(true), since the finalizer
	/// path here leaves it to the handle's own finalizer.
	/// </summary>
	private readonly NativeLevelTreeItemHandle m_spNativeModel;

	/// <summary>
	/// Returns null after teardown, so bindings on Children must tolerate a missing collection.
	/// </summary>
	public TreeItemViewModelCollection Children
	{
		get
		{
			return m_Children;
		}
	}

	/// <summary>
	/// Children teardown: the field is swapped to null and PropertyChanged raised before the old
	/// collection is disposed, so anything reacting to the notification reads null rather than a
	/// disposed collection.
	/// </summary>
	private void DestroyChildrenProperty()
	{
		// Shared base flag marking that a destroyer is running; nothing in this method clears it,
		// so it stays true afterwards.
		m_InPropertyDestroyer = true;
		// Copied to a local first so the old collection can still be disposed after the field is
		// cleared.
		TreeItemViewModelCollection children = m_Children;
		m_Children = null;
		// The name must match the property name exactly, or bindings on Children are not
		// refreshed.
		RaisePropertyChanged("Children");
		if (children != null)
		{
			children.Dispose();
		}
		// Keeps this instance reachable until the whole teardown has finished.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// LevelNumber teardown in the same order; with the field already null, a second run only
	/// raises the notification again.
	/// </summary>
	private void DestroyLevelNumberProperty()
	{
		m_InPropertyDestroyer = true;
		EditableIntViewModel levelNumber = m_LevelNumber;
		m_LevelNumber = null;
		RaisePropertyChanged("LevelNumber");
		if (levelNumber != null)
		{
			levelNumber.Dispose();
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// IsActiveLevel teardown; the bool view model is disposed only after listeners were told the
	/// property is gone.
	/// </summary>
	private void DestroyIsActiveLevelProperty()
	{
		m_InPropertyDestroyer = true;
		EditableBoolViewModel isActiveLevel = m_IsActiveLevel;
		m_IsActiveLevel = null;
		RaisePropertyChanged("IsActiveLevel");
		if (isActiveLevel != null)
		{
			isActiveLevel.Dispose();
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// IsLevelVisible teardown, with the same swap, notify, dispose order as the other editable
	/// values.
	/// </summary>
	private void DestroyIsLevelVisibleProperty()
	{
		m_InPropertyDestroyer = true;
		EditableBoolViewModel isLevelVisible = m_IsLevelVisible;
		m_IsLevelVisible = null;
		RaisePropertyChanged("IsLevelVisible");
		if (isLevelVisible != null)
		{
			isLevelVisible.Dispose();
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// EntityCount teardown; the notification goes out before the old EditableIntViewModel is
	/// disposed.
	/// </summary>
	private void DestroyEntityCountProperty()
	{
		m_InPropertyDestroyer = true;
		EditableIntViewModel entityCount = m_EntityCount;
		m_EntityCount = null;
		RaisePropertyChanged("EntityCount");
		if (entityCount != null)
		{
			entityCount.Dispose();
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// DisplayName carries the same string the destroyer passes to RaisePropertyChanged.
	/// </summary>
	[DisplayName("RenameCommand")]
	public ICommand RenameCommand
	{
		get
		{
			return m_RenameCommand;
		}
	}

	/// <summary>
	/// Command teardown: clears the field and raises PropertyChanged first, then disposes the old
	/// command only when it implements IDisposable, since ICommand itself has no Dispose.
	/// </summary>
	private void DestroyRenameCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_RenameCommand;
		m_RenameCommand = null;
		RaisePropertyChanged("RenameCommand");
		// The as-cast yields null for a null field and for a non-disposable command alike, and
		// both skip Dispose.
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("RenumberCommand")]
	public ICommand RenumberCommand
	{
		get
		{
			return m_RenumberCommand;
		}
	}

	/// <summary>
	/// Same teardown as for RenameCommand, applied to the "RenumberCommand" property.
	/// </summary>
	private void DestroyRenumberCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_RenumberCommand;
		m_RenumberCommand = null;
		RaisePropertyChanged("RenumberCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("MakeActiveCommand")]
	public ICommand MakeActiveCommand
	{
		get
		{
			return m_MakeActiveCommand;
		}
	}

	/// <summary>
	/// Clears MakeActiveCommand, notifies its name, then disposes the old command if disposable.
	/// </summary>
	private void DestroyMakeActiveCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_MakeActiveCommand;
		m_MakeActiveCommand = null;
		RaisePropertyChanged("MakeActiveCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ToggleVisibilityCommand")]
	public ICommand ToggleVisibilityCommand
	{
		get
		{
			return m_ToggleVisibilityCommand;
		}
	}

	/// <summary>
	/// ToggleVisibilityCommand teardown in the usual clear, notify, dispose order.
	/// </summary>
	private void DestroyToggleVisibilityCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ToggleVisibilityCommand;
		m_ToggleVisibilityCommand = null;
		RaisePropertyChanged("ToggleVisibilityCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("GroupSelectedLevelsCommand")]
	public ICommand GroupSelectedLevelsCommand
	{
		get
		{
			return m_GroupSelectedLevelsCommand;
		}
	}

	/// <summary>
	/// Clears GroupSelectedLevelsCommand and notifies before any dispose of the old command.
	/// </summary>
	private void DestroyGroupSelectedLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_GroupSelectedLevelsCommand;
		m_GroupSelectedLevelsCommand = null;
		RaisePropertyChanged("GroupSelectedLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("UngroupSelectedLevelsCommand")]
	public ICommand UngroupSelectedLevelsCommand
	{
		get
		{
			return m_UngroupSelectedLevelsCommand;
		}
	}

	/// <summary>
	/// UngroupSelectedLevelsCommand teardown, same order as the other commands.
	/// </summary>
	private void DestroyUngroupSelectedLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_UngroupSelectedLevelsCommand;
		m_UngroupSelectedLevelsCommand = null;
		RaisePropertyChanged("UngroupSelectedLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("SelectAllEntitiesCommand")]
	public ICommand SelectAllEntitiesCommand
	{
		get
		{
			return m_SelectAllEntitiesCommand;
		}
	}

	/// <summary>
	/// Clears SelectAllEntitiesCommand, notifies, then disposes the old command if disposable.
	/// </summary>
	private void DestroySelectAllEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_SelectAllEntitiesCommand;
		m_SelectAllEntitiesCommand = null;
		RaisePropertyChanged("SelectAllEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("UnselectAllEntitiesCommand")]
	public ICommand UnselectAllEntitiesCommand
	{
		get
		{
			return m_UnselectAllEntitiesCommand;
		}
	}

	/// <summary>
	/// UnselectAllEntitiesCommand teardown in the usual clear, notify, dispose order.
	/// </summary>
	private void DestroyUnselectAllEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_UnselectAllEntitiesCommand;
		m_UnselectAllEntitiesCommand = null;
		RaisePropertyChanged("UnselectAllEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("CutEntitiesCommand")]
	public ICommand CutEntitiesCommand
	{
		get
		{
			return m_CutEntitiesCommand;
		}
	}

	/// <summary>
	/// Clears CutEntitiesCommand and notifies before any dispose of the old command.
	/// </summary>
	private void DestroyCutEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_CutEntitiesCommand;
		m_CutEntitiesCommand = null;
		RaisePropertyChanged("CutEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("CopyEntitiesCommand")]
	public ICommand CopyEntitiesCommand
	{
		get
		{
			return m_CopyEntitiesCommand;
		}
	}

	/// <summary>
	/// CopyEntitiesCommand teardown, same order as the other commands.
	/// </summary>
	private void DestroyCopyEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_CopyEntitiesCommand;
		m_CopyEntitiesCommand = null;
		RaisePropertyChanged("CopyEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("PasteEntitiesCommand")]
	public ICommand PasteEntitiesCommand
	{
		get
		{
			return m_PasteEntitiesCommand;
		}
	}

	/// <summary>
	/// Clears PasteEntitiesCommand, notifies, then disposes the old command if disposable.
	/// </summary>
	private void DestroyPasteEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_PasteEntitiesCommand;
		m_PasteEntitiesCommand = null;
		RaisePropertyChanged("PasteEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("DeleteSelectedLevelCommand")]
	public ICommand DeleteSelectedLevelCommand
	{
		get
		{
			return m_DeleteSelectedLevelCommand;
		}
	}

	/// <summary>
	/// DeleteSelectedLevelCommand teardown in the usual clear, notify, dispose order.
	/// </summary>
	private void DestroyDeleteSelectedLevelCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_DeleteSelectedLevelCommand;
		m_DeleteSelectedLevelCommand = null;
		RaisePropertyChanged("DeleteSelectedLevelCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("CopySelectedEntitiesCommand")]
	public ICommand CopySelectedEntitiesCommand
	{
		get
		{
			return m_CopySelectedEntitiesCommand;
		}
	}

	/// <summary>
	/// Clears CopySelectedEntitiesCommand and notifies before any dispose of the old command.
	/// </summary>
	private void DestroyCopySelectedEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_CopySelectedEntitiesCommand;
		m_CopySelectedEntitiesCommand = null;
		RaisePropertyChanged("CopySelectedEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("MoveSelectedEntitiesCommand")]
	public ICommand MoveSelectedEntitiesCommand
	{
		get
		{
			return m_MoveSelectedEntitiesCommand;
		}
	}

	/// <summary>
	/// MoveSelectedEntitiesCommand teardown, same order as the other commands.
	/// </summary>
	private void DestroyMoveSelectedEntitiesCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_MoveSelectedEntitiesCommand;
		m_MoveSelectedEntitiesCommand = null;
		RaisePropertyChanged("MoveSelectedEntitiesCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("RefreshLevelsListCommand")]
	public ICommand RefreshLevelsListCommand
	{
		get
		{
			return m_RefreshLevelsListCommand;
		}
	}

	/// <summary>
	/// Clears RefreshLevelsListCommand, notifies, then disposes the old command if disposable.
	/// </summary>
	private void DestroyRefreshLevelsListCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_RefreshLevelsListCommand;
		m_RefreshLevelsListCommand = null;
		RaisePropertyChanged("RefreshLevelsListCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ClearSelectedEmptyLevelsCommand")]
	public ICommand ClearSelectedEmptyLevelsCommand
	{
		get
		{
			return m_ClearSelectedEmptyLevelsCommand;
		}
	}

	/// <summary>
	/// ClearSelectedEmptyLevelsCommand teardown in the usual clear, notify, dispose order.
	/// </summary>
	private void DestroyClearSelectedEmptyLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ClearSelectedEmptyLevelsCommand;
		m_ClearSelectedEmptyLevelsCommand = null;
		RaisePropertyChanged("ClearSelectedEmptyLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ClearUnnamedEmptyLevelsCommand")]
	public ICommand ClearUnnamedEmptyLevelsCommand
	{
		get
		{
			return m_ClearUnnamedEmptyLevelsCommand;
		}
	}

	/// <summary>
	/// Clears ClearUnnamedEmptyLevelsCommand and notifies before any dispose of the old command.
	/// </summary>
	private void DestroyClearUnnamedEmptyLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ClearUnnamedEmptyLevelsCommand;
		m_ClearUnnamedEmptyLevelsCommand = null;
		RaisePropertyChanged("ClearUnnamedEmptyLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ClearAllEmptyLevelsCommand")]
	public ICommand ClearAllEmptyLevelsCommand
	{
		get
		{
			return m_ClearAllEmptyLevelsCommand;
		}
	}

	/// <summary>
	/// ClearAllEmptyLevelsCommand teardown, same order as the other commands.
	/// </summary>
	private void DestroyClearAllEmptyLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ClearAllEmptyLevelsCommand;
		m_ClearAllEmptyLevelsCommand = null;
		RaisePropertyChanged("ClearAllEmptyLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ImportNamedLevelsCommand")]
	public ICommand ImportNamedLevelsCommand
	{
		get
		{
			return m_ImportNamedLevelsCommand;
		}
	}

	/// <summary>
	/// Clears ImportNamedLevelsCommand, notifies, then disposes the old command if disposable.
	/// </summary>
	private void DestroyImportNamedLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ImportNamedLevelsCommand;
		m_ImportNamedLevelsCommand = null;
		RaisePropertyChanged("ImportNamedLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ExportNamedLevelsCommand")]
	public ICommand ExportNamedLevelsCommand
	{
		get
		{
			return m_ExportNamedLevelsCommand;
		}
	}

	/// <summary>
	/// ExportNamedLevelsCommand teardown in the usual clear, notify, dispose order.
	/// </summary>
	private void DestroyExportNamedLevelsCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ExportNamedLevelsCommand;
		m_ExportNamedLevelsCommand = null;
		RaisePropertyChanged("ExportNamedLevelsCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[DisplayName("ToggleExpansionCommand")]
	public ICommand ToggleExpansionCommand
	{
		get
		{
			return m_ToggleExpansionCommand;
		}
	}

	/// <summary>
	/// Clears ToggleExpansionCommand and notifies before any dispose of the old command.
	/// </summary>
	private void DestroyToggleExpansionCommandProperty()
	{
		m_InPropertyDestroyer = true;
		ICommand command = m_ToggleExpansionCommand;
		m_ToggleExpansionCommand = null;
		RaisePropertyChanged("ToggleExpansionCommand");
		IDisposable disposable = command as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Finalizer path: only the base runs; m_spNativeModel is not touched here, as its handle
		// has its own finalizer.
		if (!disposing)
		{
			base.Dispose(false);
			return;
		}
		// The nested finally blocks make base.Dispose(true) and then the native handle release run
		// even if an earlier step throws.
		try
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
			}
		}
		finally
		{
			try
			{
				base.Dispose(true);
			}
			finally
			{
				// Released last, after base.Dispose(true) has returned or thrown.
				m_spNativeModel.Dispose();
			}
		}
	}

	/// <summary>
	/// The base gets the model reinterpreted as a generic ITreeItem and supplies m_pModelProxy,
	/// which every lookup below reads. Each member is created before its destroyer is registered,
	/// so each destroyer is registered only after its field was assigned.
	/// </summary>
	public unsafe LevelTreeItemViewModel(Cnc.Levels.Observable.ILevelTreeItem* model)
		: base((Cnc.Common.Observable.ITreeItem*)model)
	{
		// Second holder of the same native pointer, kept in a handle that Dispose(true) releases.
		m_spNativeModel = new NativeLevelTreeItemHandle(model);
		// Children comes from the proxy's "Children" model; the factory passed here wraps item
		// proxies as EntitySummaryTreeItemViewModel instances.
		CreateTreeItemCollection(ref m_Children, (Cnc.Common.Observable.ITreeItemCollection*)m_pModelProxy->GetModel("Children"), proxy => new EntitySummaryTreeItemViewModel((Cnc.Levels.Observable.IEntitySummaryTreeItem*)proxy));
		RegisterPropertyDestroyer(DestroyChildrenProperty);
		// Editable values wrap proxy sub-models looked up by the same names the destroyers later
		// announce.
		m_LevelNumber = new EditableIntViewModel(m_pModelProxy->GetModel("LevelNumber"));
		RegisterPropertyDestroyer(DestroyLevelNumberProperty);
		m_IsActiveLevel = new EditableBoolViewModel(m_pModelProxy->GetModel("IsActiveLevel"));
		RegisterPropertyDestroyer(DestroyIsActiveLevelProperty);
		m_IsLevelVisible = new EditableBoolViewModel(m_pModelProxy->GetModel("IsLevelVisible"));
		RegisterPropertyDestroyer(DestroyIsLevelVisibleProperty);
		m_EntityCount = new EditableIntViewModel(m_pModelProxy->GetModel("EntityCount"));
		RegisterPropertyDestroyer(DestroyEntityCountProperty);
		// Commands are bound by host command name, which is the property name without the Command
		// suffix, for example "Rename" for RenameCommand.
		m_RenameCommand = HostCommand.Create(m_pModelProxy, "Rename");
		RegisterPropertyDestroyer(DestroyRenameCommandProperty);
		m_RenumberCommand = HostCommand.Create(m_pModelProxy, "Renumber");
		RegisterPropertyDestroyer(DestroyRenumberCommandProperty);
		m_MakeActiveCommand = HostCommand.Create(m_pModelProxy, "MakeActive");
		RegisterPropertyDestroyer(DestroyMakeActiveCommandProperty);
		m_ToggleVisibilityCommand = HostCommand.Create(m_pModelProxy, "ToggleVisibility");
		RegisterPropertyDestroyer(DestroyToggleVisibilityCommandProperty);
		m_GroupSelectedLevelsCommand = HostCommand.Create(m_pModelProxy, "GroupSelectedLevels");
		RegisterPropertyDestroyer(DestroyGroupSelectedLevelsCommandProperty);
		m_UngroupSelectedLevelsCommand = HostCommand.Create(m_pModelProxy, "UngroupSelectedLevels");
		RegisterPropertyDestroyer(DestroyUngroupSelectedLevelsCommandProperty);
		m_SelectAllEntitiesCommand = HostCommand.Create(m_pModelProxy, "SelectAllEntities");
		RegisterPropertyDestroyer(DestroySelectAllEntitiesCommandProperty);
		m_UnselectAllEntitiesCommand = HostCommand.Create(m_pModelProxy, "UnselectAllEntities");
		RegisterPropertyDestroyer(DestroyUnselectAllEntitiesCommandProperty);
		m_CutEntitiesCommand = HostCommand.Create(m_pModelProxy, "CutEntities");
		RegisterPropertyDestroyer(DestroyCutEntitiesCommandProperty);
		m_CopyEntitiesCommand = HostCommand.Create(m_pModelProxy, "CopyEntities");
		RegisterPropertyDestroyer(DestroyCopyEntitiesCommandProperty);
		m_PasteEntitiesCommand = HostCommand.Create(m_pModelProxy, "PasteEntities");
		RegisterPropertyDestroyer(DestroyPasteEntitiesCommandProperty);
		m_DeleteSelectedLevelCommand = HostCommand.Create(m_pModelProxy, "DeleteSelectedLevel");
		RegisterPropertyDestroyer(DestroyDeleteSelectedLevelCommandProperty);
		m_CopySelectedEntitiesCommand = HostCommand.Create(m_pModelProxy, "CopySelectedEntities");
		RegisterPropertyDestroyer(DestroyCopySelectedEntitiesCommandProperty);
		m_MoveSelectedEntitiesCommand = HostCommand.Create(m_pModelProxy, "MoveSelectedEntities");
		RegisterPropertyDestroyer(DestroyMoveSelectedEntitiesCommandProperty);
		m_RefreshLevelsListCommand = HostCommand.Create(m_pModelProxy, "RefreshLevelsList");
		RegisterPropertyDestroyer(DestroyRefreshLevelsListCommandProperty);
		m_ClearSelectedEmptyLevelsCommand = HostCommand.Create(m_pModelProxy, "ClearSelectedEmptyLevels");
		RegisterPropertyDestroyer(DestroyClearSelectedEmptyLevelsCommandProperty);
		m_ClearUnnamedEmptyLevelsCommand = HostCommand.Create(m_pModelProxy, "ClearUnnamedEmptyLevels");
		RegisterPropertyDestroyer(DestroyClearUnnamedEmptyLevelsCommandProperty);
		m_ClearAllEmptyLevelsCommand = HostCommand.Create(m_pModelProxy, "ClearAllEmptyLevels");
		RegisterPropertyDestroyer(DestroyClearAllEmptyLevelsCommandProperty);
		m_ImportNamedLevelsCommand = HostCommand.Create(m_pModelProxy, "ImportNamedLevels");
		RegisterPropertyDestroyer(DestroyImportNamedLevelsCommandProperty);
		m_ExportNamedLevelsCommand = HostCommand.Create(m_pModelProxy, "ExportNamedLevels");
		RegisterPropertyDestroyer(DestroyExportNamedLevelsCommandProperty);
		m_ToggleExpansionCommand = HostCommand.Create(m_pModelProxy, "ToggleExpansion");
		RegisterPropertyDestroyer(DestroyToggleExpansionCommandProperty);
	}

	/// <summary>
	/// Like the other editable-value getters, returns null after its destroyer has run.
	/// </summary>
	public EditableIntViewModel LevelNumber
	{
		get { return m_LevelNumber; }
	}

	public EditableBoolViewModel IsActiveLevel
	{
		get { return m_IsActiveLevel; }
	}

	public EditableBoolViewModel IsLevelVisible
	{
		get { return m_IsLevelVisible; }
	}

	public EditableIntViewModel EntityCount
	{
		get { return m_EntityCount; }
	}
}
}
