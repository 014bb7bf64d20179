/*
 * Leaf tree item view model for a level reference. It only owns the ITreeItem pointer through a
 * LevelReferenceHandle, and Dispose releases that handle after the base has been disposed.
 */
using Cnc.Levels.Observable;
using ZalvoBex.ViewModels.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Levels
{
	public class LevelReferenceViewModel : TreeItemViewModel
	{
		private bool m_IsDisposed;

		private readonly LevelReferenceHandle m_spNativeModel;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					if (!m_IsDisposed)
					{
						m_IsDisposed = true;
					}
				}
				finally
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						// In a finally, so the level handle is released even if base disposal
						// throws.
						m_spNativeModel.Dispose();
					}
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

		public unsafe LevelReferenceViewModel(Cnc.Common.Observable.ITreeItem* model)
			: base(model)
		{
			m_spNativeModel = new LevelReferenceHandle(model);
		}
	}
}
