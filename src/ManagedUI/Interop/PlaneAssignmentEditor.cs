/*
 * Bridges one native editable plane assignment to bindable state. The constructor builds host
 * commands on the model proxy, reads the starting Value, and follows the native StandardValues and
 * RecentValues lists. Each native add or remove reaches OnValuesChanged, which passes it to the
 * subclass's AddCollectionValue or RemoveCollectionValue for the matching collection. Disposal
 * detaches both list observers first, then lets the base class run property destroyers and drop
 * the model, and last disposes the two observer handles.
 */
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Planes;
using NativeInterop;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace ManagedUI.Interop
{
	/// <summary>
	/// The debugger shows the braced Value text, for example "{Gview}" for that enum member.
	/// </summary>
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public abstract class PlaneAssignmentEditor : PlaneAssignmentViewModelBase, IDisposable
	{
		private bool m_IsDisposed;

		private ICommand m_EnterKeyCommand;

		private ICommand m_DeleteCommand;

		private PlaneTreeItemViewModel.PlaneAssignment m_Value;

		private ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> m_StandardValues;

		private ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> m_RecentValues;

		private readonly AssignmentValuesObserverHandle m_spStandardValuesObserver;

		private readonly AssignmentValuesObserverHandle m_spRecentValuesObserver;

		/// <summary>
		/// The block pointer given to these hooks points into the caller's frame (see
		/// OnValuesChanged). An implementation must read the value during the call and keep no
		/// pointer.
		/// </summary>
		protected abstract unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> collection, PlaneAssignmentValueBlock* spValue);

		protected abstract unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> collection, PlaneAssignmentValueBlock* spValue);

		/// <summary>
		/// Each observer is detached through its node before reset, because the node is read from
		/// the block that reset releases.
		/// </summary>
		private unsafe void OnDispose()
		{
			Module1.DetachValuesObserver(m_spStandardValuesObserver.op_MemberSelection());
			m_spStandardValuesObserver.reset();
			Module1.DetachValuesObserver(m_spRecentValuesObserver.op_MemberSelection());
			m_spRecentValuesObserver.reset();
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
			}
		}

		[DisplayName("EnterKeyCommand")]
		[Category("EditableValue")]
		public ICommand EnterKeyCommand => m_EnterKeyCommand;

		private void DestroyEnterKeyCommandProperty()
		{
			m_InPropertyDestroyer = true;
			ICommand enterKeyCommand = m_EnterKeyCommand;
			m_EnterKeyCommand = null;
			RaisePropertyChanged("EnterKeyCommand");
			IDisposable disposable = enterKeyCommand as IDisposable;
			disposable?.Dispose();
			GC.KeepAlive(this);
		}

		[DisplayName("DeleteCommand")]
		[Category("EditableValue")]
		public ICommand DeleteCommand => m_DeleteCommand;

		/// <summary>
		/// The setter raises no PropertyChanged itself.
		/// </summary>
		[Category("EditableValue")]
		public virtual PlaneTreeItemViewModel.PlaneAssignment Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		}

		/// <summary>
		/// These flags are plain auto-properties with bools marshalled as one byte. No code in this
		/// class assigns them.
		/// </summary>
		[Category("EditableValue")]
		public bool IsEnabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool IsHardLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool IsSoftLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool HasSyntaxError
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool HasValue
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		/// <summary>
		/// Replacing the collection raises no notice. The constructor's callbacks read
		/// StandardValues on every change, so later native updates go to the new collection.
		/// </summary>
		[Category("EditableValue")]
		public ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> StandardValues
		{
			get
			{
				return m_StandardValues;
			}
			set
			{
				m_StandardValues = value;
			}
		}

		[Category("EditableValue")]
		public bool UseRecentValues
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public bool CanRemoveRecentValues
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
			[param: MarshalAs(UnmanagedType.U1)]
			set;
		}

		[Category("EditableValue")]
		public ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> RecentValues
		{
			get
			{
				return m_RecentValues;
			}
			set
			{
				m_RecentValues = value;
			}
		}

		/// <summary>
		/// For a value that no enum member has, ToString gives the number, e.g. 7 shows as "{7}".
		/// </summary>
		protected virtual string DebuggerDisplay
		{
			get
			{
				string result = "{" + Value.ToString() + "}";
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The try/finally chain runs each later step even if an earlier one throws. The order is:
		/// observers detached, base teardown, then the recent and standard handles disposed. The
		/// finalizer path only calls the base class.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDispose();
				}
				finally
				{
					try
					{
						base.Dispose(disposing: true);
					}
					finally
					{
						try
						{
							m_spRecentValuesObserver.Dispose();
						}
						finally
						{
							m_spStandardValuesObserver.Dispose();
						}
					}
				}
			}
			else
			{
				base.Dispose(disposing: false);
			}
		}

		protected unsafe PlaneAssignmentEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditablePlaneAssignment* model)
			: base(model)
		{
			m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
			RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
			m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
			// The native value is taken as an int and cast with no range check, so a number
			// outside the enum becomes an unnamed value.
			Value = (ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.PlaneAssignment)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
			// The collections must exist before the observers below are attached, because the
			// callbacks read these properties whenever a native list reports a change.
			StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.PlaneAssignment>();
			RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.PlaneAssignment>();
			m_spStandardValuesObserver = new AssignmentValuesObserverHandle((PlaneAssignmentValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
			m_spRecentValuesObserver = new AssignmentValuesObserverHandle((PlaneAssignmentValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
		}

		/// <summary>
		/// item is a by-value parameter, so &amp;item points at this call's own copy. The block
		/// pointer passed on is valid only until the hook returns.
		/// </summary>
		private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.PlaneTreeItemViewModel.PlaneAssignment> values, System.IntPtr item, bool added)
		{
			if (added)
			{
				AddCollectionValue(values, (NativeInterop.PlaneAssignmentValueBlock*)&item);
			}
			else
			{
				RemoveCollectionValue(values, (NativeInterop.PlaneAssignmentValueBlock*)&item);
			}
		}
	}
}
