/*
 * Select-named-plane view model exposing RootGroup, built in the constructor, and SelectedPlane,
 * which is obtained on read through HostLink rather than at construction. Both get destroyers
 * registered. The RaisePropertyChanged override lets HostLink see every change notification,
 * including those the base's native observer delivers.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Levels;

namespace ZalvoBex.ViewModels.Planes
{
  public class SelectNamedPlaneViewModel : SelectNamedPlaneViewModelBase
  {
    private bool m_IsDisposed;
    private GroupReferenceViewModel m_RootGroup;
    private PlaneReferenceViewModel m_SelectedPlane;

    private void DestroyRootGroupProperty()
    {
      this.m_InPropertyDestroyer = true;
      GroupReferenceViewModel rootGroup = this.m_RootGroup;
      this.m_RootGroup = null;
      this.RaisePropertyChanged("RootGroup");
      if (rootGroup != null)
        rootGroup.Dispose();
      GC.KeepAlive(this);
    }

    private void DestroySelectedPlaneProperty()
    {
      this.m_InPropertyDestroyer = true;
      PlaneReferenceViewModel selectedPlane = this.m_SelectedPlane;
      this.m_SelectedPlane = null;
      this.RaisePropertyChanged("SelectedPlane");
      if (selectedPlane != null)
        selectedPlane.Dispose();
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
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

    public unsafe SelectNamedPlaneViewModel(Cnc.Planes.Observable.ISelectNamedPlane* model)
      : base(model)
    {
      m_RootGroup = new GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)m_pModelProxy->GetModel("RootGroup"));
      RegisterPropertyDestroyer(DestroyRootGroupProperty);
      // Registered while m_SelectedPlane may still be null; in that case its destroyer skips the
      // dispose and only sets the flag and notifies.
      RegisterPropertyDestroyer(DestroySelectedPlaneProperty);
    }

    public GroupReferenceViewModel RootGroup
    {
      get { return m_RootGroup; }
    }

    public unsafe PlaneReferenceViewModel SelectedPlane
    {
      // The cached field is passed by ref, together with the proxy, the property name, the
      // destroyer flag and a factory that wraps the native pointer as a plane reference.
      get { return HostLink.Get(ref m_SelectedPlane, m_pModelProxy, "SelectedPlane", m_InPropertyDestroyer, p => new PlaneReferenceViewModel((Cnc.Common.Observable.ITreeItem*)p)); }
    }

    public override void RaisePropertyChanged(string propertyName)
    {
      // HostLink.Changed gets the cached field before subscribers are notified, so it acts on
      // SelectedPlane ahead of any re-read.
      HostLink.Changed(ref m_SelectedPlane, propertyName, "SelectedPlane", m_InPropertyDestroyer);
      base.RaisePropertyChanged(propertyName);
    }
  }
}
