/*
 * Mirrors a native chain reference collection as a read-only observable list of
 * ChainReferenceViewModel items. The constructor stores a proxy-to-view-model delegate and wraps
 * it natively. It then gets an observer from ProxyList.Follow and fills the items with
 * ProxyList.Fill, and both calls convert proxies through Wrap. Disposal detaches and resets the
 * observer and disposes every non-null item, then disposes the observer and wrapping handles, each
 * step nested in finally so the later steps still run.
 */
using ManagedUI.Interop;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Chaining;

namespace ManagedUI.Interop
{
  [DefaultMember("Item")]
  public partial class ChainReferenceObservableList : ReadOnlyObservableCollection<ChainReferenceViewModel>, IDisposable
  {
    private bool m_IsDisposed;
    private ProxyWrapping m_ProxyWrapping;
    private readonly ChainWrappingHandle m_spWrapping;
    private readonly ChainObserverHandle m_spCollectionObserver;

    private unsafe void Destroy()
    {
      this.m_spWrapping.reset();
      this.m_ProxyWrapping = null;
      Module1.DetachCollectionObserver(this.m_spCollectionObserver.op_MemberSelection());
      this.m_spCollectionObserver.reset();
      foreach (ChainReferenceViewModel referenceViewModel in this.ObservableItems)
      {
        if (referenceViewModel != null)
          referenceViewModel.Dispose();
      }
      // m_IsDisposed makes ReleaseNative run at most once, however often Destroy is called.
      if (!this.m_IsDisposed)
        this.ReleaseNative();
      this.m_IsDisposed = true;
    }

    private void ReleaseNative()
    {
    }

    protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
      // Notifications reach listeners only while the observer handle reads a non-null pointer.
      if (this.m_spCollectionObserver.GetValue() == null)
        return;
      base.OnCollectionChanged(args);
    }

    protected ObservableCollection<ChainReferenceViewModel> ObservableItems
    {
      get
      {
        return (ObservableCollection<ChainReferenceViewModel>) this.Items;
      }
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.Destroy();
        }
        finally
        {
          try
          {
            this.m_spCollectionObserver.Dispose();
          }
          finally
          {
            this.m_spWrapping.Dispose();
          }
        }
      }
      else
      {
        this.ReleaseNative();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    public unsafe delegate ChainReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

    public unsafe ChainReferenceObservableList(NativeChainReferenceCollection* collection, ProxyWrapping wrapping, int unused)
        : base(new ObservableCollection<ChainReferenceViewModel>())
    {
        m_ProxyWrapping = wrapping;
        m_spWrapping = new ChainWrappingHandle(Module1.NewWrapping<NativeInterop.NativeChainBuffer>(wrapping));
        // Follow runs before Fill, and the pointer it returns is the observer that Destroy later
        // detaches and resets.
        m_spCollectionObserver = new ChainObserverHandle((ChainCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
        ProxyList.Fill(collection, ObservableItems, Wrap);
    }

    /// <summary>
    /// The default wrapping treats each proxy as an IChainReference and builds a new
    /// ChainReferenceViewModel from it.
    /// </summary>
    public unsafe ChainReferenceObservableList(NativeChainReferenceCollection* collection)
        : this(collection, proxy => new ChainReferenceViewModel((IChainReference*)proxy), 0)
    {
    }

    private unsafe ChainReferenceViewModel Wrap(IntPtr proxy)
    {
        // Converts the IntPtr that ProxyList passes into the typed proxy pointer the stored
        // delegate expects.
        return m_ProxyWrapping((IObservableModelProxy*)proxy);
    }
  }
}
