/*
 * Builds a SelectLevelViewModel from a native ISelectLevel and owns it: Dispose(true) disposes it,
 * then runs the base dispose via finally; Dispose(false) only forwards to the base.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cnc.Levels.Observable;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Common;

namespace ZalvoBex.ViewModels.Levels
{
	public class SelectLevelModalContentViewModel : TypedModalContentViewModelBase
	{
		/// <summary>
		/// Declared here as well as in the base, so the TypedContent getter override reads this
		/// field, not the base's.
		/// </summary>
		private SelectLevelViewModel m_TypedContent;

		public unsafe SelectLevelModalContentViewModel(Cnc.Levels.Observable.ISelectLevel* model)
		{
			m_TypedContent = new SelectLevelViewModel(model);
		}

		private void DestroyTypedContent()
		{
			SelectLevelViewModel typedContent = m_TypedContent;
			if (typedContent != null)
			{
				typedContent.Dispose();
			}
			GC.KeepAlive(this);
		}

		public override SelectLevelViewModel TypedContent
		{
			get
			{
				return m_TypedContent;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (!disposing)
			{
				base.Dispose(false);
				return;
			}
			try
			{
				DestroyTypedContent();
			}
			finally
			{
				base.Dispose(true);
			}
		}
	}
}
