/*
 * Keeps a read-only observable list of ColorReferenceViewModel items in step with a native colour
 * reference collection. Construction saves the proxy wrapping delegate and creates a native
 * wrapping from it. It then calls ProxyList.Follow to obtain the collection observer and
 * ProxyList.Fill to load the current items, and both convert proxies through Wrap. Dispose(true)
 * runs Destroy and then disposes the observer and wrapping handles, each nested in finally so a
 * failure still lets the rest run.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Color;

namespace ManagedUI.Interop
{
  [DefaultMember("Item")]
  public partial class ColorReferenceObservableList : ReadOnlyObservableCollection<ColorReferenceViewModel>, IDisposable
  {
    private bool m_IsDisposed;
    private ProxyWrapping m_ProxyWrapping;
    private readonly ColorWrappingHandle m_spWrapping;
    private readonly ColorCollectionObserverHandle m_spCollectionObserver;

    private unsafe void Destroy()
    {
      this.m_spWrapping.reset();
      this.m_ProxyWrapping = null;
      // The observer is detached before its handle is reset and before any item is disposed.
      Module1.DetachCollectionObserver(this.m_spCollectionObserver.op_MemberSelection());
      this.m_spCollectionObserver.reset();
      foreach (ColorReferenceViewModel referenceViewModel in this.ObservableItems)
      {
        if (referenceViewModel != null)
          referenceViewModel.Dispose();
      }
      // The flag limits ReleaseNative to one call across repeated Destroy runs.
      if (!this.m_IsDisposed)
        this.ReleaseNative();
      this.m_IsDisposed = true;
    }

    private void ReleaseNative()
    {
    }

    protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
      // Change events are forwarded only while the observer handle reads a non-null pointer.
      if (this.m_spCollectionObserver.GetValue() == null)
        return;
      base.OnCollectionChanged(args);
    }

    protected ObservableCollection<ColorReferenceViewModel> ObservableItems
    {
      get
      {
        return (ObservableCollection<ColorReferenceViewModel>) this.Items;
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

    public unsafe delegate ColorReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

    public unsafe ColorReferenceObservableList(NativeColorReferenceCollection* collection, ProxyWrapping wrapping, int unused)
        : base(new ObservableCollection<ColorReferenceViewModel>())
    {
        m_ProxyWrapping = wrapping;
        m_spWrapping = new ColorWrappingHandle(Module1.NewWrapping<NativeInterop.NativeColorBuffer>(wrapping));
        // Follow runs before Fill, and the observer pointer it returns is the one Destroy later
        // detaches.
        m_spCollectionObserver = new ColorCollectionObserverHandle((NativeInterop.ColorCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
        ProxyList.Fill(collection, ObservableItems, Wrap);
    }

    /// <summary>
    /// Without an explicit wrapping, each proxy is cast to IColorReference and wrapped in a new
    /// ColorReferenceViewModel.
    /// </summary>
    public unsafe ColorReferenceObservableList(NativeColorReferenceCollection* collection)
        : this(collection, proxy => new ColorReferenceViewModel((IColorReference*)proxy), 0)
    {
    }

    private unsafe ColorReferenceViewModel Wrap(IntPtr proxy)
    {
        // Casts the IntPtr from ProxyList to the typed proxy pointer the delegate expects.
        return m_ProxyWrapping((IObservableModelProxy*)proxy);
    }
  }
}
