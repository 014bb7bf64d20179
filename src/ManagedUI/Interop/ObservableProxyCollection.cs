/*
 * A read-only list of EntityReferenceViewModel that tracks a native entity reference collection.
 * Construction stores the wrapping delegate, creates a native entity buffer wrapping from it,
 * obtains a collection observer from ProxyList.Follow that edits ObservableItems through Wrap, and
 * fills the list with ProxyList.Fill. Collection change events go out only while the observer
 * pointer stored in its handle is non-null. Dispose(true) tears down the wrapping, the observer
 * and the items, and only after that disposes the two handles.
 */
using ZalvoBex.ViewModels.Entity;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
	[DefaultMember("Item")]
	public partial class ObservableProxyCollection : ReadOnlyObservableCollection<EntityReferenceViewModel>, IDisposable
	{
		private bool m_IsDisposed;

		private ProxyWrapping m_ProxyWrapping;

		private readonly EntityWrappingHandle m_spWrapping;

		private readonly EntityCollectionObserverHandle m_spCollectionObserver;

		public unsafe delegate EntityReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

		protected ObservableCollection<EntityReferenceViewModel> ObservableItems
		{
			get
			{
				// Items is the ObservableCollection handed to the base constructor, so the cast
				// succeeds.
				return (ObservableCollection<EntityReferenceViewModel>)Items;
			}
		}

		private unsafe void ReleaseCollection()
		{
			m_spWrapping.reset();
			m_ProxyWrapping = null;
			// The order is: wrapping reset, delegate cleared, observer detached and reset, and
			// only then the items disposed.
			Module1.DetachCollectionObserver(m_spCollectionObserver.op_MemberSelection());
			m_spCollectionObserver.reset();
			foreach (EntityReferenceViewModel item in ObservableItems)
			{
				// Disposing a view model does not remove it from the list.
				item?.Dispose();
			}
			if (!m_IsDisposed)
			{
				ReleaseNative();
				m_IsDisposed = true;
			}
		}

		private void ReleaseNative()
		{
		}

		protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			// Notifications wait until the observer pointer is set, and they stop whenever it
			// reads as null.
			if (m_spCollectionObserver.GetValue() != null)
			{
				base.OnCollectionChanged(args);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Each later step is in a finally, so the observer handle and then the
					// wrapping handle are disposed even if an earlier step throws.
					ReleaseCollection();
				}
				finally
				{
					try
					{
						m_spCollectionObserver.Dispose();
					}
					finally
					{
						m_spWrapping.Dispose();
					}
				}
				return;
			}
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public unsafe ObservableProxyCollection(NativeEntityReferenceCollection* collection, ProxyWrapping wrapping, int unused)
			: base(new ObservableCollection<EntityReferenceViewModel>())
		{
			m_ProxyWrapping = wrapping;
			m_spWrapping = new EntityWrappingHandle(Module1.NewWrapping<NativeInterop.NativeEntityBuffer>(wrapping));
			// Follow gets the same list and Wrap that Fill gets next, so the initial items and
			// later changes go through the same delegate.
			m_spCollectionObserver = new EntityCollectionObserverHandle((EntityCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
			ProxyList.Fill(collection, ObservableItems, Wrap);
		}

		public unsafe ObservableProxyCollection(NativeEntityReferenceCollection* collection)
			: this(collection, proxy => new EntityReferenceViewModel((IEntityReference*)proxy), 0)
		{
		}

		private unsafe EntityReferenceViewModel Wrap(IntPtr proxy)
		{
			// m_ProxyWrapping is null after ReleaseCollection, so Wrap can only work before
			// disposal.
			return m_ProxyWrapping((IObservableModelProxy*)proxy);
		}
	}
}
