/*
 * Tree item view model for an entity summary item. It exposes five host commands: Select,
 * Unselect, Cut, Copy and Delete. The constructor keeps the summary item in an owning handle,
 * creates each command with HostCommand.Create from the model proxy and the command name, and
 * registers a destroyer for each one. Each destroyer clears its field and reports the change
 * before disposing the old command. On disposal the base runs first, and then the native handle is
 * released.
 */
using Cnc.Levels.Observable;
using ZalvoBex.ViewModels.Common;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Levels
{
	public class EntitySummaryTreeItemViewModel : TreeItemViewModel
	{
		private bool m_IsDisposed;

		private System.Windows.Input.ICommand m_SelectCommand;

		private System.Windows.Input.ICommand m_UnselectCommand;

		private System.Windows.Input.ICommand m_CutCommand;

		private System.Windows.Input.ICommand m_CopyCommand;

		private System.Windows.Input.ICommand m_DeleteCommand;

		private readonly SummaryTreeItemHandle m_spNativeModel;

		/// <summary>
		/// Each member has an explicit value, 0 through 8, so the numbers stay fixed if members are
		/// reordered.
		/// </summary>
		public enum EntityCategory
		{
			Arc = 0,
			Draft = 1,
			Line = 2,
			Mesh = 3,
			Point = 4,
			Solid = 5,
			Spline = 6,
			Surface = 7,
			CopiousData = 8
		}

		/// <summary>
		/// The name passed to RaisePropertyChanged in the matching destroyer must equal this
		/// property name.
		/// </summary>
		[DisplayName("SelectCommand")]
		public System.Windows.Input.ICommand SelectCommand => m_SelectCommand;

		[DisplayName("UnselectCommand")]
		public System.Windows.Input.ICommand UnselectCommand => m_UnselectCommand;

		[DisplayName("CutCommand")]
		public System.Windows.Input.ICommand CutCommand => m_CutCommand;

		[DisplayName("CopyCommand")]
		public System.Windows.Input.ICommand CopyCommand => m_CopyCommand;

		[DisplayName("DeleteCommand")]
		public System.Windows.Input.ICommand DeleteCommand => m_DeleteCommand;

		private void DestroySelectCommandProperty()
		{
			// Marks that a destroyer is running before any property is cleared.
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand selectCommand = m_SelectCommand;
			m_SelectCommand = null;
			// The field is already null when listeners are told, so a binding that re-reads
			// SelectCommand gets null rather than a command about to be disposed.
			RaisePropertyChanged("SelectCommand");
			(selectCommand as IDisposable)?.Dispose();
			GC.KeepAlive(this);
		}

		private void DestroyUnselectCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand unselectCommand = m_UnselectCommand;
			m_UnselectCommand = null;
			// Same order as the other destroyers: clear the field, notify, then dispose the
			// captured command if it is IDisposable.
			RaisePropertyChanged("UnselectCommand");
			(unselectCommand as IDisposable)?.Dispose();
			GC.KeepAlive(this);
		}

		private void DestroyCutCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand cutCommand = m_CutCommand;
			m_CutCommand = null;
			RaisePropertyChanged("CutCommand");
			(cutCommand as IDisposable)?.Dispose();
			GC.KeepAlive(this);
		}

		private void DestroyCopyCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand copyCommand = m_CopyCommand;
			m_CopyCommand = null;
			RaisePropertyChanged("CopyCommand");
			(copyCommand as IDisposable)?.Dispose();
			GC.KeepAlive(this);
		}

		private void DestroyDeleteCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand deleteCommand = m_DeleteCommand;
			m_DeleteCommand = null;
			RaisePropertyChanged("DeleteCommand");
			(deleteCommand as IDisposable)?.Dispose();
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
						// The base disposes first, and the summary handle is released afterwards
						// in a finally, even if the base throws.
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

		public unsafe EntitySummaryTreeItemViewModel(Cnc.Levels.Observable.IEntitySummaryTreeItem* model)
			: base((Cnc.Common.Observable.ITreeItem*)model)
		{
			m_spNativeModel = new SummaryTreeItemHandle(model);
			// Each command is created and then its destroyer is registered, so every command that
			// is created has a way to be torn down.
			m_SelectCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "Select");
			RegisterPropertyDestroyer(DestroySelectCommandProperty);
			m_UnselectCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "Unselect");
			RegisterPropertyDestroyer(DestroyUnselectCommandProperty);
			m_CutCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "Cut");
			RegisterPropertyDestroyer(DestroyCutCommandProperty);
			m_CopyCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "Copy");
			RegisterPropertyDestroyer(DestroyCopyCommandProperty);
			m_DeleteCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "Delete");
			RegisterPropertyDestroyer(DestroyDeleteCommandProperty);
		}
	}
}
