/*
 * Base for plane-assignment view-models. It holds the native model in a PlaneAssignmentHandle,
 * uses the same pointer as an observable proxy, and routes native property notices into
 * RaisePropertyChanged through an attached observer. Subclasses register property destroyers,
 * which run when Dispose(true) reaches OnDispose, before the model observer and native handle are
 * disposed.
 */
using Cnc.Planes.Observable;
using NativeInterop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class PlaneAssignmentViewModelBase : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName;

		public static string ErrorSeverity;

		public static string WarningSeverity;

		public static string InformationSeverity;

		private PropertyChangedEventHandler m_PropertyChanged;

		private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChanged;

		protected readonly PlaneAssignmentHandle m_spNativeModel;

		protected unsafe IObservableModelProxy* m_pModelProxy;

		protected bool m_InPropertyDestroyer;

		private readonly ModelObserverHandle m_spModelObserver;

		private bool m_IsDisposed;

		private Action m_PropertyDestroyer;

		private void OnFinalize()
		{
		}

		/// <summary>
		/// Synchronized instance accessors lock on this object, so concurrent subscribe and
		/// unsubscribe calls do not lose handlers.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(m_PropertyChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(m_PropertyChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// With no subscribers the field is null and nothing is raised; handlers run outside
			// the accessor lock.
			m_PropertyChanged?.Invoke(sender, args);
		}

		/// <summary>
		/// This is also the callback handed to the native property observer, which supplies the
		/// name raised here.
		/// </summary>
		public virtual void RaisePropertyChanged(string propertyName)
		{
			this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual bool HasErrors
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(m_ErrorsChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(m_ErrorsChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs args)
		{
			m_ErrorsChanged?.Invoke(sender, args);
		}

		public void RaiseErrorsChanged(string propertyName)
		{
			this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
		}

		public bool IsInvalid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		[Browsable(false)]
		public unsafe IPlaneTreeItem.IEditablePlaneAssignment* RawNativeModel
		{
			get
			{
				// Reads the pointer stored in the handle's block, so it must be called before
				// Dispose releases that handle.
				IPlaneTreeItem.IEditablePlaneAssignment* result = m_spNativeModel.GetPlaneAssignmentPointer();
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// A destroyer already in the invocation list is skipped. Delegate equality compares target
		/// and method, so the same instance method registered twice is added once. When the list is
		/// null, the first destroyer always goes in.
		/// </summary>
		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The observer is disposed before the native model it watches, and the finally blocks keep
		/// both running if OnDispose throws. The false path releases nothing here.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
						m_spModelObserver.Dispose();
					}
					finally
					{
						m_spNativeModel.Dispose();
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		protected unsafe PlaneAssignmentViewModelBase(IPlaneTreeItem.IEditablePlaneAssignment* model)
		{
			m_spNativeModel = new PlaneAssignmentHandle(model);
			// The model pointer is reinterpreted as the proxy, so both fields refer to one native
			// object.
			m_pModelProxy = (IObservableModelProxy*)model;
			m_spModelObserver = new ModelObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
		}

		private void OnDispose()
		{
			// The flag makes a repeat Dispose skip the destroyers.
			if (!m_IsDisposed)
			{
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
