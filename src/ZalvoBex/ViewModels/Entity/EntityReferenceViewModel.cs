/*
 * Entity reference view model with a settable DragDrop processor. Its Dispose marks itself
 * disposed and then always defers to the base, with the same disposing flag.
 */
using Cnc.Levels.Observable;
using ManagedUI.Interop;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Entity
{
	public class EntityReferenceViewModel : EntityReferenceViewModelBase
	{
		private bool m_IsDisposed;

		private DragDropProcessor m_DragDrop;

		public DragDropProcessor DragDrop
		{
			get
			{
				return m_DragDrop;
			}
			set
			{
				m_DragDrop = value;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// The flag only records disposal; nothing else is freed at this level.
					if (!m_IsDisposed)
					{
						m_IsDisposed = true;
					}
				}
				finally
				{
					// Placed in a finally, so the base releases its observer and native model even
					// if the work above throws.
					base.Dispose(true);
				}
				return;
			}
			try
			{
			}
			finally
			{
				base.Dispose(false);
			}
		}

		public unsafe EntityReferenceViewModel(IEntityReference* model)
			: base(model)
		{
		}
	}
}
