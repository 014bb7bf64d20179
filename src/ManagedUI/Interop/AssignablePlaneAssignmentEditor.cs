/*
 * Adds a string-driven command for choosing a value to the base plane-assignment editor, and
 * supplies the hooks the base calls when the native standard or recent value lists change. The
 * command is torn down through the base class's property-destroyer list.
 */
using System.Collections.ObjectModel;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Planes;
using NativeInterop;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
	public partial class AssignablePlaneAssignmentEditor : PlaneAssignmentEditor, IDisposable
	{
		private bool m_IsDisposed;

		private System.Windows.Input.ICommand m_AssignValueCommand;

		[DisplayName("AssignValueCommand")]
		[Browsable(false)]
		public System.Windows.Input.ICommand AssignValueCommand => m_AssignValueCommand;

		/// <summary>
		/// The field is cleared before the change is raised, so bindings reading AssignValueCommand
		/// during the notice already see null. The old command is disposed afterwards, and only if
		/// it implements IDisposable.
		/// </summary>
		private void DestroyAssignValueCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand assignValueCommand = m_AssignValueCommand;
			m_AssignValueCommand = null;
			RaisePropertyChanged("AssignValueCommand");
			IDisposable disposable = assignValueCommand as IDisposable;
			disposable?.Dispose();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The base constructor's Value assignment dispatches here, so the starting value lands in
		/// this auto-property, not in the base m_Value field.
		/// </summary>
		public override PlaneTreeItemViewModel.PlaneAssignment Value
		{
			get;
			set;
		}

		private void OnAssignValueCommand(string value)
		{
			// Enum.Parse is case-sensitive: "Gview" gives that member. A numeric string such as
			// "2" gives the value 2 even when no member has it. Null or an unknown name throws.
			Value = (PlaneTreeItemViewModel.PlaneAssignment)Enum.Parse(typeof(PlaneTreeItemViewModel.PlaneAssignment), value);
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
					base.Dispose(disposing: true);
				}
			}
			else
			{
				base.Dispose(disposing: false);
			}
		}

		protected override unsafe void AddCollectionValue(ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> collection, NativeInterop.PlaneAssignmentValueBlock* spValue)
		{
			collection.Add(Module1.HeldValue<PlaneTreeItemViewModel.PlaneAssignment>(spValue));
		}

		protected override unsafe void RemoveCollectionValue(ObservableCollection<PlaneTreeItemViewModel.PlaneAssignment> collection, NativeInterop.PlaneAssignmentValueBlock* spValue)
		{
			// Removes the first equal value; when none matches, Remove returns false and nothing
			// changes.
			collection.Remove(Module1.HeldValue<PlaneTreeItemViewModel.PlaneAssignment>(spValue));
		}

		public unsafe AssignablePlaneAssignmentEditor(Cnc.Planes.Observable.IPlaneTreeItem.IEditablePlaneAssignment* model)
			: base(model)
		{
			m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
			RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
		}
	}
}
