/*
 * Base class for view models over a native ITreeItem. A TreeItemHandle owns the model, and the
 * same pointer is kept as an observable proxy. A property observer attached with
 * RaisePropertyChanged turns native property changes into PropertyChanged. Subclasses can also
 * build child tree item collections into their own fields. Dispose(true) runs the registered
 * property destroyers once, then disposes the observer and then the tree item handle.
 */
using Cnc.Common.Observable;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Common;
using ZalvoBex.ViewModels.Planes;
using Cnc.Planes.Observable;

namespace ManagedUI.Interop
{
  [TypeConverter(typeof (ExpandableObjectConverter))]
  public partial class TreeItemViewModelBase : IViewModelBase, IDisposable
  {
    public static string IsInvalidPropertyName;
    public static string ErrorSeverity;
    public static string WarningSeverity;
    public static string InformationSeverity;
    private PropertyChangedEventHandler propertyChangedHandler;
    private EventHandler<DataErrorsChangedEventArgs> errorsChangedHandler;
    protected readonly TreeItemHandle treeItemHandle;
    protected unsafe IObservableModelProxy* m_pModelProxy;
    protected bool m_InPropertyDestroyer;
    private readonly TreeObserverHandle m_spModelObserver;
    private bool m_IsDisposed;
    private Action m_PropertyDestroyer;

    private void InitializeMembers()
    {
    }

    public virtual event PropertyChangedEventHandler PropertyChanged
    {
      // Instance-synchronized accessors serialize concurrent subscription changes on this object.
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.propertyChangedHandler = (PropertyChangedEventHandler) Delegate.Combine(this.propertyChangedHandler, value);
        GC.KeepAlive(this);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.propertyChangedHandler = (PropertyChangedEventHandler) Delegate.Remove(this.propertyChangedHandler, value);
        GC.KeepAlive(this);
      }
    }

    [SpecialName]
    protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      // Reading the handler into a local guards against it becoming null between the check and the
      // invocation.
      PropertyChangedEventHandler handler = this.propertyChangedHandler;
      if (handler == null)
        return;
      handler(sender, args);
    }

    public virtual void RaisePropertyChanged(string propertyName)
    {
      this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Get-only auto-property, so it can be assigned only during construction.
    /// </summary>
    public virtual bool HasErrors { [return: MarshalAs(UnmanagedType.U1)] get; }

    public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)] add
      {
        this.errorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Combine(this.errorsChangedHandler, value);
        GC.KeepAlive(this);
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove
      {
        this.errorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Remove(this.errorsChangedHandler, value);
        GC.KeepAlive(this);
      }
    }

    [SpecialName]
    protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs args)
    {
      EventHandler<DataErrorsChangedEventArgs> errorsChanged = this.errorsChangedHandler;
      if (errorsChanged == null)
        return;
      errorsChanged(sender, args);
    }

    public void RaiseErrorsChanged(string propertyName)
    {
      this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
    }

    public bool IsInvalid { [return: MarshalAs(UnmanagedType.U1)] get; }

    [Browsable(false)]
    public unsafe ITreeItem* RawNativeModel
    {
      get
      {
        // Reads through the tree item handle rather than m_pModelProxy; the two begin as the same
        // address.
        ITreeItem* treeItemPtr = this.treeItemHandle.GetReference();
        GC.KeepAlive(this);
        return treeItemPtr;
      }
    }

    protected void RegisterPropertyDestroyer(Action destroyer)
    {
      // A destroyer equal to one already combined is not added again. For example, registering X,
      // Y and then X again leaves the list as X then Y, so each runs once per DestroyViewModel.
      if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
        this.m_PropertyDestroyer = (Action) Delegate.Combine(this.m_PropertyDestroyer, destroyer);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The view model is torn down first, then the observer, then the tree item handle, each guarded by
    /// finally.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.DestroyViewModel();
        }
        finally
        {
          try
          {
            this.m_spModelObserver.Dispose();
          }
          finally
          {
            this.treeItemHandle.Dispose();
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

    /// <summary>
    /// Takes the target field by ref so a subclass can initialize its own collection field in one
    /// call, and passes the wrapping delegate through to the new collection.
    /// </summary>
    protected unsafe void CreateTreeItemCollection(
      ref TreeItemViewModelCollection field,
      ITreeItemCollection* collection,
      ProxiedTreeItemCollection.ProxyWrapping wrapping)
    {
      field = new TreeItemViewModelCollection(collection, wrapping);
    }

    /// <summary>
    /// Same pattern for plane tree item collections, which take no wrapping delegate.
    /// </summary>
    protected unsafe void CreatePlaneTreeItemCollection(
      ref PlaneTreeItemViewModelCollection field,
      IPlaneTreeItemCollection* collection)
    {
      field = new PlaneTreeItemViewModelCollection(collection);
    }

    protected unsafe TreeItemViewModelBase(ITreeItem* model)
    {
        treeItemHandle = new TreeItemHandle(model);
        m_pModelProxy = (IObservableModelProxy*)model;
        // The observer calls back into RaisePropertyChanged, and its handle is disposed before the
        // tree item handle it watches.
        m_spModelObserver = new TreeObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        InitializeMembers();
    }

    private void DestroyViewModel()
    {
        // Guarded by m_IsDisposed so a repeated Dispose(true) does not run the destroyers again.
        if (!m_IsDisposed)
        {
            m_PropertyDestroyer?.Invoke();
            m_IsDisposed = true;
        }
    }
  }
}
