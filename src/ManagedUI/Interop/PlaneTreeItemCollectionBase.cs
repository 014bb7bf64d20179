/*
 * Keeps a read-only list of PlaneTreeItemViewModel objects in step with a native item collection.
 * The constructor registers the wrapping delegate natively, then follows the collection so native
 * changes reach ObservableItems through Wrap. It then fills the list with the existing items.
 * Disposal stops the wrapping and the observer before disposing each item still held.
 */
using Cnc.Planes.Observable;
using ZalvoBex.ViewModels.Planes;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

namespace ManagedUI.Interop
{
	[DefaultMember("Item")]
	public partial class PlaneTreeItemCollectionBase : ReadOnlyObservableCollection<PlaneTreeItemViewModel>, IDisposable
	{
		public unsafe delegate PlaneTreeItemViewModel ProxyWrapping(IObservableModelProxy* proxy);

		private bool m_IsDisposed;

		private ProxyWrapping m_ProxyWrapping;

		private readonly PlaneTreeWrappingHandle m_spWrapping;

		private readonly ItemCollectionObserverHandle m_spCollectionObserver;

		private unsafe void OnDispose()
		{
			// Wrap calls m_ProxyWrapping, which is cleared here together with the observer it
			// serves.
			m_spWrapping.reset();
			m_ProxyWrapping = null;
			global::Module1.DetachCollectionObserver(m_spCollectionObserver.op_MemberSelection());
			m_spCollectionObserver.reset();
			foreach (PlaneTreeItemViewModel observableItem in ObservableItems)
			{
				if (observableItem != null)
				{
					observableItem.Dispose();
				}
			}
			if (!m_IsDisposed)
			{
				OnFinalize();
				m_IsDisposed = true;
			}
		}

		private void OnFinalize()
		{
		}

		protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			// Change notices are passed on only while m_spCollectionObserver.get() returns
			// non-null.
			if (m_spCollectionObserver.get() != null)
			{
				base.OnCollectionChanged(args);
			}
		}

		/// <summary>
		/// The cast always holds: the base constructor was given a new ObservableCollection, and
		/// Items returns that wrapped list.
		/// </summary>
		protected ObservableCollection<PlaneTreeItemViewModel> ObservableItems => (ObservableCollection<PlaneTreeItemViewModel>)base.Items;

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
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
			}
			else
			{
				OnFinalize();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public unsafe PlaneTreeItemCollectionBase(NativePlaneTreeItemCollection* collection, ProxyWrapping wrapping, int unused)
			: base(new ObservableCollection<PlaneTreeItemViewModel>())
		{
			m_ProxyWrapping = wrapping;
			m_spWrapping = new PlaneTreeWrappingHandle(Module1.NewWrapping<NativeInterop.NativeGroupTreeItemBuffer>(wrapping));
			// Following starts before Fill, and both turn each native proxy into a view-model
			// through Wrap.
			m_spCollectionObserver = new ItemCollectionObserverHandle(ProxyList.Follow(collection, ObservableItems, Wrap));
			ProxyList.Fill(collection, ObservableItems, Wrap);
		}

		public unsafe PlaneTreeItemCollectionBase(NativePlaneTreeItemCollection* collection)
			: this(collection, proxy => new PlaneTreeItemViewModel((Cnc.Planes.Observable.IPlaneTreeItem*)proxy), 0)
		{
		}

		private unsafe PlaneTreeItemViewModel Wrap(IntPtr proxy)
		{
			return m_ProxyWrapping((IObservableModelProxy*)proxy);
		}
	}
}
