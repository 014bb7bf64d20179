/*
 * View model for a group in the levels tree. The group is kept in an owning handle, and a Children
 * collection is built from the proxy's "Children" model through WrapChild. A registered destroyer
 * clears Children, reports the change and disposes the old collection. Dispose calls the base
 * first and then releases the group handle.
 */
using Cnc.Levels.Observable;
using ZalvoBex.ViewModels.Common;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Levels
{
	public class GroupReferenceViewModel : TreeItemViewModel
	{
		private bool m_IsDisposed;

		private TreeItemViewModelCollection m_Children;

		private readonly GroupReferenceHandle m_spNativeModel;

		public TreeItemViewModelCollection Children => m_Children;

		private void DestroyChildrenProperty()
		{
			m_InPropertyDestroyer = true;
			TreeItemViewModelCollection children = m_Children;
			m_Children = null;
			// Listeners are told after the field is nulled and before the old collection is
			// disposed.
			RaisePropertyChanged("Children");
			children?.Dispose();
			GC.KeepAlive(this);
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
					try
					{
						base.Dispose(true);
					}
					finally
					{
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

		public unsafe GroupReferenceViewModel(Cnc.Levels.Observable.IGroupReference* model)
			: base((Cnc.Common.Observable.ITreeItem*)model)
		{
			m_spNativeModel = new GroupReferenceHandle(model);
			// WrapChild turns each child proxy into a typed view model. The destroyer is
			// registered right after, so the collection that was just created can be released.
			CreateTreeItemCollection(ref m_Children, (Cnc.Common.Observable.ITreeItemCollection*)m_pModelProxy->GetModel("Children"), WrapChild);
			RegisterPropertyDestroyer(DestroyChildrenProperty);
		}

		/// <summary>
		/// A group holds groups and the levels or planes it refers to, as the host's items are.
		/// </summary>
		private static unsafe TreeItemViewModel WrapChild(IObservableModelProxy* proxy)
		{
			// Checking for a group first sends nested groups back into this same class, which
			// builds the tree recursively.
			if (proxy->Is<IGroupReference>())
			{
				return new GroupReferenceViewModel((IGroupReference*)proxy);
			}
			if (proxy->Is<Cnc.Planes.Observable.IPlaneTreeItem>())
			{
				return new ZalvoBex.ViewModels.Planes.PlaneReferenceViewModel((Cnc.Common.Observable.ITreeItem*)proxy);
			}
			// Any proxy that is neither a group nor a plane tree item falls through to a level
			// reference.
			return new LevelReferenceViewModel((Cnc.Common.Observable.ITreeItem*)proxy);
		}
	}
}
