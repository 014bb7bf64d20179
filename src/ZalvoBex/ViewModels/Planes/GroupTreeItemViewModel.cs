/*
 * View model for a group node in a plane tree. The constructor passes the native item to the tree
 * item base, keeps its own owning handle to it, and builds the Children collection and six host
 * commands from the proxy by name. Each of those properties gets a destroyer registered right
 * after it is created, and every destroyer clears its field, announces the change, then disposes
 * the old value. Children are wrapped by WrapChild, so nested groups build their own subtrees
 * recursively.
 */
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Input;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Common;

namespace ZalvoBex.ViewModels.Planes
{
  public class GroupTreeItemViewModel : TreeItemViewModel
  {
    private bool m_IsDisposed;
    private TreeItemViewModelCollection m_Children;
    private bool m_ShowHeaderStates;
    private ICommand m_RenameCommand;
    private ICommand m_DeleteGroupCommand;
    private ICommand m_DeleteGroupAndPlanesCommand;
    private ICommand m_GroupSelectedCommand;
    private ICommand m_UngroupSelectedCommand;
    private ICommand m_ToggleGroupExpansionCommand;
    /// <summary>
    /// Owning handle to the same item pointer the base receives; released after base.Dispose in
    /// Dispose.
    /// </summary>
    private readonly NativeGroupTreeItemHandle m_spNativeModel;

    /// <summary>
    /// The icon that a group shows for its planes as a whole.
    /// </summary>
    public enum AggregateIcon
    {
      Open,
    }

    /// <summary>
    /// Set once in the constructor and nulled only by DestroyChildrenProperty.
    /// </summary>
    public TreeItemViewModelCollection Children => this.m_Children;

    private void DestroyChildrenProperty()
    {
      // Clear and notify before disposing, so a binding that re-reads Children after the
      // notification gets null rather than a disposed collection.
      this.m_InPropertyDestroyer = true;
      TreeItemViewModelCollection children = this.m_Children;
      this.m_Children = null;
      this.RaisePropertyChanged("Children");
      if (children != null)
        children.Dispose();
      GC.KeepAlive(this);
    }

    public bool ShowHeaderStates
    {
      get => this.m_ShowHeaderStates;
      set
      {
        // Equal values return early, so setting the same state raises no notification. This value
        // lives only on the managed side.
        if (this.m_ShowHeaderStates == value)
          return;
        this.m_ShowHeaderStates = value;
        this.RaisePropertyChanged("ShowHeaderStates");
      }
    }

    /// <summary>
    /// DisplayName gives property grids the same name as the property.
    /// </summary>
    [DisplayName("RenameCommand")]
    public ICommand RenameCommand => this.m_RenameCommand;

    private void DestroyRenameCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand renameCommand = this.m_RenameCommand;
      this.m_RenameCommand = null;
      this.RaisePropertyChanged("RenameCommand");
      // Only commands that implement IDisposable are disposed; others are simply dropped. Every
      // command destroyer below uses the same clear, notify, dispose order.
      if (renameCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [DisplayName("DeleteGroupCommand")]
    public ICommand DeleteGroupCommand => this.m_DeleteGroupCommand;

    private void DestroyDeleteGroupCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand deleteGroupCommand = this.m_DeleteGroupCommand;
      this.m_DeleteGroupCommand = null;
      this.RaisePropertyChanged("DeleteGroupCommand");
      if (deleteGroupCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [DisplayName("DeleteGroupAndPlanesCommand")]
    public ICommand DeleteGroupAndPlanesCommand => this.m_DeleteGroupAndPlanesCommand;

    private void DestroyDeleteGroupAndPlanesCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand deleteGroupAndPlanesCommand = this.m_DeleteGroupAndPlanesCommand;
      this.m_DeleteGroupAndPlanesCommand = null;
      this.RaisePropertyChanged("DeleteGroupAndPlanesCommand");
      if (deleteGroupAndPlanesCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [DisplayName("GroupSelectedCommand")]
    public ICommand GroupSelectedCommand => this.m_GroupSelectedCommand;

    private void DestroyGroupSelectedCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand groupSelectedCommand = this.m_GroupSelectedCommand;
      this.m_GroupSelectedCommand = null;
      this.RaisePropertyChanged("GroupSelectedCommand");
      if (groupSelectedCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [DisplayName("UngroupSelectedCommand")]
    public ICommand UngroupSelectedCommand => this.m_UngroupSelectedCommand;

    private void DestroyUngroupSelectedCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand ungroupSelectedCommand = this.m_UngroupSelectedCommand;
      this.m_UngroupSelectedCommand = null;
      this.RaisePropertyChanged("UngroupSelectedCommand");
      if (ungroupSelectedCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [DisplayName("ToggleGroupExpansionCommand")]
    public ICommand ToggleGroupExpansionCommand => this.m_ToggleGroupExpansionCommand;

    private void DestroyToggleGroupExpansionCommandProperty()
    {
      this.m_InPropertyDestroyer = true;
      ICommand toggleGroupExpansionCommand = this.m_ToggleGroupExpansionCommand;
      this.m_ToggleGroupExpansionCommand = null;
      this.RaisePropertyChanged("ToggleGroupExpansionCommand");
      if (toggleGroupExpansionCommand is IDisposable disposable)
        disposable.Dispose();
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          // The finally chain runs base.Dispose and then releases the group handle even if an
          // earlier step throws.
          if (!this.m_IsDisposed)
            this.m_IsDisposed = true;
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            this.m_spNativeModel.Dispose();
          }
        }
      }
      else
      {
        // The false path only forwards to the base; the group handle is not touched here.
        base.Dispose(false);
      }
    }

    public unsafe GroupTreeItemViewModel(Cnc.Planes.Observable.IGroupTreeItem* model)
      : base((Cnc.Common.Observable.ITreeItem*)model)
    {
      m_spNativeModel = new NativeGroupTreeItemHandle(model);
      // Children is built from the proxy's Children model, with WrapChild as the per-item factory.
      CreateTreeItemCollection(ref m_Children, (Cnc.Common.Observable.ITreeItemCollection*)m_pModelProxy->GetModel("Children"), WrapChild);
      RegisterPropertyDestroyer(DestroyChildrenProperty);
      // Each command is bound to the host command of the given name, and its destroyer is
      // registered right after.
      m_RenameCommand = HostCommand.Create(m_pModelProxy, "Rename");
      RegisterPropertyDestroyer(DestroyRenameCommandProperty);
      m_DeleteGroupCommand = HostCommand.Create(m_pModelProxy, "DeleteGroup");
      RegisterPropertyDestroyer(DestroyDeleteGroupCommandProperty);
      m_DeleteGroupAndPlanesCommand = HostCommand.Create(m_pModelProxy, "DeleteGroupAndPlanes");
      RegisterPropertyDestroyer(DestroyDeleteGroupAndPlanesCommandProperty);
      m_GroupSelectedCommand = HostCommand.Create(m_pModelProxy, "GroupSelected");
      RegisterPropertyDestroyer(DestroyGroupSelectedCommandProperty);
      m_UngroupSelectedCommand = HostCommand.Create(m_pModelProxy, "UngroupSelected");
      RegisterPropertyDestroyer(DestroyUngroupSelectedCommandProperty);
      m_ToggleGroupExpansionCommand = HostCommand.Create(m_pModelProxy, "ToggleGroupExpansion");
      RegisterPropertyDestroyer(DestroyToggleGroupExpansionCommandProperty);
    }

    /// <summary>
    /// A group holds planes and groups, as the host's items are.
    /// </summary>
    private static unsafe TreeItemViewModel WrapChild(IObservableModelProxy* proxy)
    {
      // Is<> decides the type. Anything that is not a group is cast to a plane tree item without a
      // second check.
      if (proxy->Is<Cnc.Planes.Observable.IGroupTreeItem>())
        return new GroupTreeItemViewModel((Cnc.Planes.Observable.IGroupTreeItem*) proxy);
      return new PlaneTreeItemViewModel((Cnc.Planes.Observable.IPlaneTreeItem*) proxy);
    }
  }
}
