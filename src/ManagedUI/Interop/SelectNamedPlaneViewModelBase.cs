/*
 * Base view model over a native select-named-plane model. The constructor stores the native
 * pointer in an owning handle, reuses it as an observable proxy, and attaches RaisePropertyChanged
 * as the property observer, so native changes surface as PropertyChanged events. Derived classes
 * register destroyer callbacks as they create properties. Dispose(true) runs those callbacks once,
 * then releases the observer handle and afterwards the model handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
  [TypeConverter(typeof (ExpandableObjectConverter))]
  public partial class SelectNamedPlaneViewModelBase : IViewModelBase, IDisposable
  {
    public static string IsInvalidPropertyName;
    public static string ErrorSeverity;
    public static string WarningSeverity;
    public static string InformationSeverity;
    private PropertyChangedEventHandler m_PropertyChangedHandler;
    private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChangedHandler;
    protected readonly NativeSelectNamedPlaneHandle m_spNativeModel;
    protected unsafe IObservableModelProxy* m_pModelProxy;
    protected bool m_InPropertyDestroyer;
    private readonly NativeSelectNamedPlaneObserverHandle m_spModelObserver;
    private bool m_IsDisposed;
    private Action m_PropertyDestroyer;

    public virtual event PropertyChangedEventHandler PropertyChanged
    {
      // Synchronized takes a lock on this instance, so concurrent subscribers cannot overwrite
      // each other's combined delegate. KeepAlive keeps the object reachable until the new list is
      // stored.
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_PropertyChangedHandler = (PropertyChangedEventHandler) Delegate.Combine(this.m_PropertyChangedHandler, value);
        GC.KeepAlive(this);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_PropertyChangedHandler = (PropertyChangedEventHandler) Delegate.Remove(this.m_PropertyChangedHandler, value);
        GC.KeepAlive(this);
      }
    }

    [SpecialName]
    protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e) => this.m_PropertyChangedHandler?.Invoke(sender, e);

    public virtual void RaisePropertyChanged(string propertyName) => this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

    public virtual bool HasErrors { [return: MarshalAs(UnmanagedType.U1)] get; }

    public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Combine(this.m_ErrorsChangedHandler, value);
        GC.KeepAlive(this);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Remove(this.m_ErrorsChangedHandler, value);
        GC.KeepAlive(this);
      }
    }

    [SpecialName]
    protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs e) => this.m_ErrorsChangedHandler?.Invoke(sender, e);

    public bool IsInvalid { [return: MarshalAs(UnmanagedType.U1)] get; }

    [Browsable(false)]
    public unsafe Cnc.Planes.Observable.ISelectNamedPlane* RawNativeModel
    {
      get
      {
        Cnc.Planes.Observable.ISelectNamedPlane* rawNativeModel = this.m_spNativeModel.GetNativeSelection();
        GC.KeepAlive(this);
        return rawNativeModel;
      }
    }

    protected void RegisterPropertyDestroyer(Action destroyer)
    {
      // Delegates compare equal when target and method match, so a repeated registration is
      // ignored. Registering DestroySelectedPlaneProperty twice still leaves it in the chain only
      // once.
      if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
        this.m_PropertyDestroyer = (Action) Delegate.Combine(this.m_PropertyDestroyer, destroyer);
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Nothing is released on the non-disposing path. The nested finally blocks make sure the
      // observer handle and then the model handle are released even if an earlier step throws, so
      // the observer is dropped while its model is still held.
      if (disposing)
      {
        try
        {
          this.DestroyManagedState();
        }
        finally
        {
          try
          {
            this.m_spModelObserver.Dispose();
          }
          finally
          {
            this.m_spNativeModel.Dispose();
          }
        }
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    public void RaiseErrorsChanged(string propertyName) => this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));

    protected unsafe SelectNamedPlaneViewModelBase(Cnc.Planes.Observable.ISelectNamedPlane* model)
    {
        // One pointer serves as both the owned model and the proxy for GetModel and observer
        // calls. Because RaisePropertyChanged is virtual, the observer is bound to the most
        // derived override, such as SelectNamedPlaneViewModel's.
        m_spNativeModel = new NativeSelectNamedPlaneHandle(model);
        m_pModelProxy = (IObservableModelProxy*)model;
        m_spModelObserver = new NativeSelectNamedPlaneObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
    }

    private void DestroyManagedState()
    {
        // Destroyers run once, in the order they were registered. Later Dispose calls skip them
        // because the flag is set.
        if (!m_IsDisposed)
        {
            m_PropertyDestroyer?.Invoke();
            m_IsDisposed = true;
        }
    }
  }
}
