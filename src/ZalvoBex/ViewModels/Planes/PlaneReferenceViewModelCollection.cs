/*
 * Mirrors a host plane-reference list as a read-only observable collection of
 * PlaneReferenceViewModel items, each made from a native proxy by the ProxyWrapping delegate. The
 * constructor registers a native collection observer through ProxyList.Follow, then fills the
 * inner list once through ProxyList.Fill; both use Wrap to turn proxies into view models. Dispose
 * cuts off the native side before disposing the items and the handles.
 */
using Cnc.Common.Observable;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;

namespace ZalvoBex.ViewModels.Planes
{
	/// <summary>
	/// The planes that a list refers to, kept in step with the host list.
	/// </summary>
	[DefaultMember("Item")]
	public class PlaneReferenceViewModelCollection : ReadOnlyObservableCollection<PlaneReferenceViewModel>, IDisposable
	{
		public unsafe delegate PlaneReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

		private bool m_IsDisposed;

		private ProxyWrapping m_ProxyWrapping;

		private readonly TreeItemWrappingHandle m_spWrapping;

		private readonly NativeCollectionObserver m_spCollectionObserver;

		public unsafe PlaneReferenceViewModelCollection(IPlaneReferenceCollection* collection, ProxyWrapping wrapping, int unused)
			: base(new ObservableCollection<PlaneReferenceViewModel>())
		{
			m_ProxyWrapping = wrapping;
			m_spWrapping = new TreeItemWrappingHandle(Module1.NewWrapping<NativeInterop.NativeBlock>(wrapping));
			// The observer is registered before the initial Fill, and both write into
			// ObservableItems through Wrap.
			m_spCollectionObserver = new NativeCollectionObserver((CollectionObserverNative*)ProxyList.Follow(collection, ObservableItems, Wrap));
			ProxyList.Fill(collection, ObservableItems, Wrap);
		}

		public unsafe PlaneReferenceViewModelCollection(IPlaneReferenceCollection* collection)
			: this(collection, proxy => new PlaneReferenceViewModel((ITreeItem*)proxy), 0)
		{
		}

		protected ObservableCollection<PlaneReferenceViewModel> ObservableItems => (ObservableCollection<PlaneReferenceViewModel>)Items;

		private unsafe PlaneReferenceViewModel Wrap(IntPtr proxy)
		{
			return m_ProxyWrapping((IObservableModelProxy*)proxy);
		}

		protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			// Change notifications pass only while the observer still reports a collection; once
			// it reports null, no CollectionChanged event reaches listeners.
			if (m_spCollectionObserver.GetCollection() != null)
			{
				base.OnCollectionChanged(args);
			}
		}

		/// <summary>
		/// The wrapping and the observer are cut off first, then the items are disposed, then the
		/// handles.
		/// </summary>
		public unsafe void Dispose()
		{
			if (m_IsDisposed)
			{
				return;
			}
			m_IsDisposed = true;
			try
			{
				m_spWrapping.reset();
				m_ProxyWrapping = null;
				Module1.DetachObserver((NativeInterop.NativeObserver*)m_spCollectionObserver.GetCollection());
				m_spCollectionObserver.reset();
				foreach (PlaneReferenceViewModel item in ObservableItems)
				{
					item?.Dispose();
				}
			}
			finally
			{
				// The nested finally blocks dispose the observer handle and then the wrapping
				// handle, even if detaching or an item's Dispose throws.
				try
				{
					m_spCollectionObserver.Dispose();
				}
				finally
				{
					m_spWrapping.Dispose();
				}
			}
		}
	}
}
