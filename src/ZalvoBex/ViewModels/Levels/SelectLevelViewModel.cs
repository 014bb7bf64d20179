/*
 * View model over a native ISelectLevel with two reference properties. RootGroup is created from
 * the proxy's "RootGroup" model in the constructor, while SelectedLevel is obtained on read
 * through HostLink.Get and kept in m_SelectedLevel. Every property change notification first
 * passes through HostLink.Changed with that same field. Destroyers for both are registered in the
 * constructor.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ManagedUI.Interop;

namespace ZalvoBex.ViewModels.Levels
{
	public class SelectLevelViewModel : SelectLevelViewModelBase
	{
		private bool m_IsDisposed;

		private GroupReferenceViewModel m_RootGroup;

		private LevelReferenceViewModel m_SelectedLevel;

		private void DestroyRootGroupProperty()
		{
			m_InPropertyDestroyer = true;
			GroupReferenceViewModel rootGroup = m_RootGroup;
			m_RootGroup = null;
			RaisePropertyChanged("RootGroup");
			if (rootGroup != null)
			{
				rootGroup.Dispose();
			}
			GC.KeepAlive(this);
		}

		private void DestroySelectedLevelProperty()
		{
			m_InPropertyDestroyer = true;
			LevelReferenceViewModel selectedLevel = m_SelectedLevel;
			m_SelectedLevel = null;
			RaisePropertyChanged("SelectedLevel");
			if (selectedLevel != null)
			{
				selectedLevel.Dispose();
			}
			GC.KeepAlive(this);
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
				if (!m_IsDisposed)
				{
					m_IsDisposed = true;
				}
			}
			finally
			{
				base.Dispose(true);
			}
		}

		public unsafe SelectLevelViewModel(Cnc.Levels.Observable.ISelectLevel* model)
			: base(model)
		{
			m_RootGroup = new GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)m_pModelProxy->GetModel("RootGroup"));
			RegisterPropertyDestroyer(DestroyRootGroupProperty);
			// Registered although m_SelectedLevel may still be null; the destroyer's null check
			// covers a level that was never read.
			RegisterPropertyDestroyer(DestroySelectedLevelProperty);
		}

		public GroupReferenceViewModel RootGroup
		{
			get { return m_RootGroup; }
		}

		public unsafe LevelReferenceViewModel SelectedLevel
		{
			// The teardown flag is passed along, and the factory wraps the native pointer as an
			// ITreeItem-based LevelReferenceViewModel.
			get { return HostLink.Get(ref m_SelectedLevel, m_pModelProxy, "SelectedLevel", m_InPropertyDestroyer, p => new LevelReferenceViewModel((Cnc.Common.Observable.ITreeItem*)p)); }
		}

		public override void RaisePropertyChanged(string propertyName)
		{
			HostLink.Changed(ref m_SelectedLevel, propertyName, "SelectedLevel", m_InPropertyDestroyer);
			base.RaisePropertyChanged(propertyName);
		}
	}
}
