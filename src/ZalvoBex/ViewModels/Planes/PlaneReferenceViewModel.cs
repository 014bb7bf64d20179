using Cnc.Common.Observable;
using ZalvoBex.ViewModels.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Planes
{
	/// <summary>
	/// A plane as a list refers to it.
	/// </summary>
	public class PlaneReferenceViewModel : TreeItemViewModel
	{
		private bool m_IsDisposed;

		public unsafe PlaneReferenceViewModel(ITreeItem* model)
			: base(model)
		{
		}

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
					base.Dispose(true);
				}
				return;
			}
			base.Dispose(false);
		}
	}
}
