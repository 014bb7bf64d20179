/*
 * A read-only list of LevelReferenceViewModel kept in step with a native collection reached
 * through an observable proxy. The wrapping delegate is stored and wrapped natively.
 * ProxyList.Follow returns the collection observer that feeds ObservableItems through Wrap, and
 * ProxyList.Fill then adds the current items. OnCollectionChanged passes events on only while the
 * observer pointer is non-null. Dispose(true) releases the collection contents first, then the
 * observer handle, then the wrapping handle, each in a finally.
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
	public partial class LevelReferenceCollectionBase : ReadOnlyObservableCollection<LevelReferenceViewModel>, IDisposable
	{
		private bool m_IsDisposed;

		private ProxyWrapping m_ProxyWrapping;

		private readonly LevelWrappingHandle m_spWrapping;

		private readonly LevelObserverHandle m_spCollectionObserver;

		public unsafe delegate LevelReferenceViewModel ProxyWrapping(IObservableModelProxy* proxy);

		protected ObservableCollection<LevelReferenceViewModel> ObservableItems
		{
			get
			{
				// The constructor passes a new ObservableCollection to the base, which is what
				// Items returns, so this cast holds.
				return (ObservableCollection<LevelReferenceViewModel>)Items;
			}
		}

		private unsafe void ReleaseCollection()
		{
			m_spWrapping.reset();
			m_ProxyWrapping = null;
			// Detaching uses the pointer from op_MemberSelection, which goes through Module1.Held.
			Module1.DetachCollectionObserver(m_spCollectionObserver.op_MemberSelection());
			m_spCollectionObserver.reset();
			foreach (LevelReferenceViewModel item in ObservableItems)
			{
				item?.Dispose();
			}
			// ReleaseNative runs only on the first release; every later call skips it.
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
			// GetValue reads the stored observer pointer; when it is null,
			// base.OnCollectionChanged is not called.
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
			// The finalizer path touches only ReleaseNative and leaves both handles alone.
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public unsafe LevelReferenceCollectionBase(IObservableModelProxy* collection, ProxyWrapping wrapping, int unused)
			: base(new ObservableCollection<LevelReferenceViewModel>())
		{
			// Wrap calls this delegate, so it has to be in place before Follow and Fill.
			m_ProxyWrapping = wrapping;
			m_spWrapping = new LevelWrappingHandle(Module1.NewWrapping<NativeLevelReferenceBuffer>(wrapping));
			m_spCollectionObserver = new LevelObserverHandle((LevelReferenceCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
			ProxyList.Fill(collection, ObservableItems, Wrap);
		}

		public unsafe LevelReferenceCollectionBase(IObservableModelProxy* collection)
			: this(collection, proxy => new LevelReferenceViewModel((Cnc.Common.Observable.ITreeItem*)proxy), 0)
		{
		}

		private unsafe LevelReferenceViewModel Wrap(IntPtr proxy)
		{
			return m_ProxyWrapping((IObservableModelProxy*)proxy);
		}
	}
}
