/*
 * Presents a native tree item collection as a read-only observable collection of view models. The
 * constructor stores a wrapping delegate, starts following the native collection with Wrap as the
 * converter, then fills the inner collection with the current items. Wrap turns each native proxy
 * into a view model through that delegate. Disposal stops the wrapping and the observer, disposes
 * every item, and releases the native handles last.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Common;

#pragma warning disable 1591
#pragma warning disable 1573

namespace ManagedUI.Interop
{
    [DefaultMember("Item")]
    public partial class ProxiedTreeItemCollection : ReadOnlyObservableCollection<TreeItemViewModel>, IDisposable
    {
        #region ------------- Fields -------------

        private bool m_IsDisposed;

        private ProxyWrapping m_ProxyWrapping;

        public unsafe delegate TreeItemViewModel ProxyWrapping(IObservableModelProxy* proxy);

        private readonly TreeItemWrappingHandle m_spWrapping;

        private readonly NativeCollectionObserver m_spCollectionObserver;

        #endregion

        #region ------------ Methods ------------

        private void ReleaseNative()
        {
        }

        #region ---- Overrides ----

        #region ---- IDisposable ----

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.m_spWrapping.reset();
                    // After this, a call to Wrap would invoke a null delegate and throw
                    // NullReferenceException.
                    this.m_ProxyWrapping = null;
                    Module1.DetachCollectionObserver(this.m_spCollectionObserver.op_MemberSelection());
                    this.m_spCollectionObserver.reset();
                    // Each item view model is disposed here; null entries are skipped.
                    foreach (var item in ObservableItems)
                    {
                        item?.Dispose();
                    }

                    if (!this.m_IsDisposed)
                    {
                        this.ReleaseNative();

                        this.m_IsDisposed = true;
                    }
                }
                finally
                {
                    // The observer handle and then the wrapping handle are disposed inside finally
                    // blocks, so both run even if the cleanup above throws.
                    try
                    {
                        this.m_spCollectionObserver.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            this.m_spWrapping.Dispose();
                        }
                        finally { }
                    }
                }
            }
            else
            {
                this.ReleaseNative();
            }
        }

        /// <summary>
        /// [InheritDoc]
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            // Change notifications pass to the base only while the observer's stored collection
            // pointer is non-null.
            if (this.m_spCollectionObserver.GetCollection() != null)
            {
                base.OnCollectionChanged(args);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The cast holds because the constructor hands the base a new ObservableCollection;
        /// changes made through it reach the read-only wrapper, which forwards them to
        /// OnCollectionChanged.
        /// </summary>
        protected ObservableCollection<TreeItemViewModel> ObservableItems => (ObservableCollection<TreeItemViewModel>)base.Items;

        #endregion

        public unsafe ProxiedTreeItemCollection(NativeTreeCollection* collection, ProxyWrapping wrapping, int unused)
            : base(new ObservableCollection<TreeItemViewModel>())
        {
            m_ProxyWrapping = wrapping;
            m_spWrapping = new TreeItemWrappingHandle(Module1.NewWrapping<NativeInterop.NativeBlock>(wrapping));
            m_spCollectionObserver = new NativeCollectionObserver((CollectionObserverNative*)ProxyList.Follow(collection, ObservableItems, Wrap));
            // Fill runs after the observer is created, so the initial items pass through the
            // OnCollectionChanged gate with the observer already stored.
            ProxyList.Fill(collection, ObservableItems, Wrap);
        }

        /// <summary>
        /// The default wrapping builds a plain TreeItemViewModel, reinterpreting the proxy pointer
        /// as a tree item.
        /// </summary>
        public unsafe ProxiedTreeItemCollection(NativeTreeCollection* collection)
            : this(collection, proxy => new TreeItemViewModel((Cnc.Common.Observable.ITreeItem*)proxy), 0)
        {
        }

        private unsafe TreeItemViewModel Wrap(IntPtr proxy)
        {
            return m_ProxyWrapping((IObservableModelProxy*)proxy);
        }
    }
}
