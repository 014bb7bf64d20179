/*
 * Abstract modal content exposing a SelectLevelViewModel. Dispose(true) runs a one-time cleanup
 * guarded by m_IsDisposed, then reaches base.Dispose(true) through finally even if that cleanup
 * throws; Dispose(false) calls base.Dispose(false) without touching the flag.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZalvoBex.ViewModels.Levels;

namespace ManagedUI.Interop
{
	public abstract class TypedModalContentViewModelBase : ModalContentBaseViewModel, IDisposable
	{
		private bool m_IsDisposed;

		private SelectLevelViewModel m_TypedContent;

		private void DisposeManaged()
		{
			if (!m_IsDisposed)
			{
				DisposeUnmanaged();
				m_IsDisposed = true;
			}
		}

		private void DisposeUnmanaged()
		{
		}

		/// <summary>
		/// Reads the virtual TypedContent, so an override in a derived class also changes what
		/// Content returns.
		/// </summary>
		public override IViewModelBase Content
		{
			get
			{
				return TypedContent;
			}
		}

		public virtual SelectLevelViewModel TypedContent
		{
			get
			{
				return m_TypedContent;
			}
			set
			{
				m_TypedContent = value;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManaged();
				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			try
			{
				DisposeUnmanaged();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
