/*
 * Import-named-planes view model that adds RootGroup and SelectAll. Each is created from the
 * proxy's model of that name in the constructor and torn down by a registered destroyer when the
 * base runs its destroyers during Dispose(true).
 */
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Levels;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ZalvoBex.ViewModels.Planes
{
  public class ImportNamedPlanesViewModel : ImportNamedPlanesViewModelBase
  {
    private bool m_IsDisposed;
    private GroupReferenceViewModel m_RootGroup;
    private EditableBoolViewModel m_SelectAll;

    private void DestroyRootGroupProperty()
    {
      // Nulls and announces RootGroup before disposing the old instance, so listeners never read a
      // disposed group.
      this.m_InPropertyDestroyer = true;
      GroupReferenceViewModel rootGroup = this.m_RootGroup;
      this.m_RootGroup = null;
      this.RaisePropertyChanged("RootGroup");
      if (rootGroup != null)
        rootGroup.Dispose();
      GC.KeepAlive(this);
    }

    private void DestroySelectAllProperty()
    {
      this.m_InPropertyDestroyer = true;
      EditableBoolViewModel selectAll = this.m_SelectAll;
      this.m_SelectAll = null;
      this.RaisePropertyChanged("SelectAll");
      if (selectAll != null)
        selectAll.Dispose();
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          // The return still runs the finally, so base.Dispose(true) is called every time. The
          // base's own flag stops its destroyers from running twice.
          if (this.m_IsDisposed)
            return;
          this.m_IsDisposed = true;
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

    public unsafe ImportNamedPlanesViewModel(Cnc.Planes.Observable.IImportNamedPlanes* model)
      : base(model)
    {
      m_RootGroup = new GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)m_pModelProxy->GetModel("RootGroup"));
      // Registered in creation order, so at dispose RootGroup is destroyed before SelectAll.
      RegisterPropertyDestroyer(DestroyRootGroupProperty);
      m_SelectAll = new EditableBoolViewModel(m_pModelProxy->GetModel("SelectAll"));
      RegisterPropertyDestroyer(DestroySelectAllProperty);
    }

    public GroupReferenceViewModel RootGroup
    {
      get { return m_RootGroup; }
    }

    public EditableBoolViewModel SelectAll
    {
      get { return m_SelectAll; }
    }
  }
}
