/*
 * Base class for view models over a native IColorReference. The constructor stores the model in a
 * handle and keeps the same pointer as an observable proxy. It attaches a property observer whose
 * callback is RaisePropertyChanged, so native property changes surface as PropertyChanged.
 * Subclasses register property destroyers, and DestroyViewModel runs them once when Dispose(true)
 * is called, before the observer and model handles are disposed.
 */
using ManagedUI.Interop;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
  [TypeConverter(typeof (ExpandableObjectConverter))]
  public partial class NativeViewModelBase : IViewModelBase, IDisposable
  {
    public static string IsInvalidPropertyName;
    public static string ErrorSeverity;
    public static string WarningSeverity;
    public static string InformationSeverity;
    private PropertyChangedEventHandler propertyChangedHandler;
    private EventHandler<DataErrorsChangedEventArgs> errorsChangedHandler;
    protected readonly ColorReferenceHandle m_spNativeModel;
    protected unsafe IObservableModelProxy* m_pModelProxy;
    protected bool m_InPropertyDestroyer;
    private readonly NativeViewModelObserverHandle m_spModelObserver;
    private bool m_IsDisposed;
    private Action m_PropertyDestroyer;

    private void InitializeMembers()
    {
    }

    public virtual event PropertyChangedEventHandler PropertyChanged
    {
      // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe calls
      // do not lose handlers.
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
      // Copying the field to a local means a handler removed on another thread between the check
      // and the call cannot make the call hit null.
      PropertyChangedEventHandler handler = this.propertyChangedHandler;
      if (handler == null)
        return;
      handler(sender, args);
    }

    public virtual void RaisePropertyChanged(string propertyName)
    {
      // The sender is this view model, whatever object called RaisePropertyChanged.
      this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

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

    [Browsable(false)]
    public unsafe IColorReference* RawNativeModel
    {
      get
      {
        // Returns the pointer held by the model handle rather than m_pModelProxy, though both
        // start as the same address.
        IColorReference* colorReferencePtr = this.m_spNativeModel.GetReference();
        GC.KeepAlive(this);
        return colorReferencePtr;
      }
    }

    protected void RegisterPropertyDestroyer(Action destroyer)
    {
      // Skips a destroyer that is already in the invocation list, compared by delegate equality.
      // For example, registering the same method on the same instance twice leaves one entry, so
      // DestroyViewModel calls it once.
      if (this.m_PropertyDestroyer == null || Array.LastIndexOf(this.m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
        this.m_PropertyDestroyer = (Action) Delegate.Combine(this.m_PropertyDestroyer, destroyer);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The view model is torn down first; then the observer is disposed before the model it watches, each
    /// in a finally so that a failure does not leak the other.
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

    protected unsafe NativeViewModelBase(IColorReference* model)
    {
        m_spNativeModel = new ColorReferenceHandle(model);
        // The model pointer is reused as an IObservableModelProxy without adjustment, so the proxy
        // and the model share one address.
        m_pModelProxy = (IObservableModelProxy*)model;
        // Passing RaisePropertyChanged as the callback routes native property notifications
        // through PropertyChanged, with this object as the sender.
        m_spModelObserver = new NativeViewModelObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
        InitializeMembers();
    }

    private void DestroyViewModel()
    {
        // m_IsDisposed keeps the destroyers from running a second time when Dispose(true) is
        // repeated.
        if (!m_IsDisposed)
        {
            m_PropertyDestroyer?.Invoke();
            m_IsDisposed = true;
        }
    }
  }
}
