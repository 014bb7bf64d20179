/*
 * A read-only observable list of GroupReferenceViewModel that mirrors a native group reference
 * collection. The constructor keeps the wrapping delegate and builds a native wrapping from it. It
 * then asks ProxyList.Follow for a collection observer that updates ObservableItems through Wrap,
 * and finally fills the list with the current items. Change notifications are forwarded only while
 * the stored observer pointer is non-null. Disposal resets the wrapping, drops the delegate,
 * detaches and resets the observer, and disposes every item before the handles themselves are
 * disposed.
 */
using ZalvoBex.ViewModels.Levels;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
	[DefaultMember("Item")]
	public partial class GroupReferenceCollectionBase : ReadOnlyObservableCollection<GroupReferenceViewModel>, IDisposable
	{
		private bool m_IsDisposed;

		private ProxyWrapping m_ProxyWrapping;

		private readonly GroupWrappingHandle m_spWrapping;

		private readonly GroupObserverHandle m_spCollectionObserver;

		public unsafe delegate GroupReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

		protected ObservableCollection<GroupReferenceViewModel> ObservableItems
		{
			get
			{
				return (ObservableCollection<GroupReferenceViewModel>)Items;
			}
		}

		private unsafe void ReleaseCollection()
		{
			// The wrapping is reset and the delegate dropped first; from then on Wrap has no
			// delegate to call.
			m_spWrapping.reset();
			m_ProxyWrapping = null;
			Module1.DetachCollectionObserver(m_spCollectionObserver.op_MemberSelection());
			m_spCollectionObserver.reset();
			// Items are disposed but stay in the list; a null entry is skipped.
			foreach (GroupReferenceViewModel item in ObservableItems)
			{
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
			// While the stored observer pointer is null, events raised by changes to the list are
			// swallowed here.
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

		public unsafe GroupReferenceCollectionBase(NativeGroupReferenceCollection* collection, ProxyWrapping wrapping, int unused)
			: base(new ObservableCollection<GroupReferenceViewModel>())
		{
			// Must be set before Follow and Fill run, because both call Wrap, which invokes this
			// delegate.
			m_ProxyWrapping = wrapping;
			m_spWrapping = new GroupWrappingHandle(Module1.NewWrapping<NativeGroupReferenceBuffer>(wrapping));
			m_spCollectionObserver = new GroupObserverHandle((GroupCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
			// The observer is created before the list is filled, so the existing items are added
			// after Follow has set it up.
			ProxyList.Fill(collection, ObservableItems, Wrap);
		}

		public unsafe GroupReferenceCollectionBase(NativeGroupReferenceCollection* collection)
			: this(collection, proxy => new GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)proxy), 0)
		{
		}

		private unsafe GroupReferenceViewModel Wrap(IntPtr proxy)
		{
			return m_ProxyWrapping((IObservableModelProxy*)proxy);
		}
	}
}
