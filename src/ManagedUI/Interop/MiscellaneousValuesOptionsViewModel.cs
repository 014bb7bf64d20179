/*
 * Wraps a native miscellaneous-values options model for data binding. The base interop class keeps
 * the native model in a handle and reinterprets the same pointer as an observable proxy. It also
 * attaches a property observer that forwards native changes to RaisePropertyChanged. The derived
 * view model creates two host commands by name from that proxy and registers a destroyer for each.
 * Dispose(true) first runs the registered destroyers in registration order, then disposes the
 * observer and finally the native handle, so the commands are torn down while the native side is
 * still attached.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class MiscellaneousValuesOptionsInterop : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName = null;

		public static string ErrorSeverity = null;

		public static string WarningSeverity = null;

		public static string InformationSeverity = null;

		/// <summary>
		/// Backing delegate for PropertyChanged. The add and remove accessors below combine and
		/// remove handlers under the instance lock that MethodImplOptions.Synchronized takes.
		/// </summary>
		private event PropertyChangedEventHandler _PropertyChanged;

		private event EventHandler<DataErrorsChangedEventArgs> _ErrorsChanged;

		protected readonly MiscellaneousValuesOptionsNativeHandle m_spNativeModel;
		protected unsafe IObservableModelProxy* m_pModelProxy;
		protected bool m_InPropertyDestroyer;
		private readonly MiscellaneousObserverHandle m_spModelObserver;
		private bool m_IsDisposed;
		private Action m_PropertyDestroyer;


		private void InitLifetimeMonitoring()
		{
		}

		#region IViewModelBase
		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_PropertyChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_PropertyChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Copied to a local before the null check, so a handler removed on another thread
			// between the check and the call cannot leave a null delegate to invoke.
			PropertyChangedEventHandler propertyChanged = _PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(sender, e);
			}
		}

		public virtual void RaisePropertyChanged(string propertyName)
		{
			raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(_ErrorsChanged, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(_ErrorsChanged, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			EventHandler<DataErrorsChangedEventArgs> errorsChanged = _ErrorsChanged;
			if (errorsChanged != null)
			{
				errorsChanged(sender, e);
			}
		}

		public void RaiseErrorsChanged(string propertyName)
		{
			raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
		}
		#endregion

		[Browsable(false)]
		public unsafe IMiscellaneousValuesOptions* RawNativeModel
		{
			get
			{
				// KeepAlive holds this wrapper, and with it the handle, reachable until the
				// pointer has been read.
				IMiscellaneousValuesOptions* result = m_spNativeModel.GetNativeModel();
				GC.KeepAlive(this);
				return result;
			}
		}
		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// Skips a destroyer whose delegate is already in the invocation list. Delegates
			// compare equal by target and method, so registering
			// DestroySetToPostValuesCommandProperty twice from one instance leaves one entry, and
			// it runs once on disposal.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the true path releases anything; with false this base does nothing. The nested
			// finally blocks still dispose the observer, and then the handle, if a destroyer or
			// the observer's Dispose throws.
			if (disposing)
			{
				try
				{
					DestroyViewModel();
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
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		protected unsafe MiscellaneousValuesOptionsInterop(IMiscellaneousValuesOptions* model)
		{
			m_spNativeModel = new MiscellaneousValuesOptionsNativeHandle(model);
			// The model pointer is reinterpreted as the proxy at the same address, and later
			// GetModel and HostCommand calls go through it.
			m_pModelProxy = (IObservableModelProxy*)model;
			// The callback is bound to the virtual RaisePropertyChanged before any derived
			// constructor has created its commands or child view models.
			m_spModelObserver = new MiscellaneousObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
			InitLifetimeMonitoring();
		}

		private void DestroyViewModel()
		{
			// Keeps a second Dispose from rerunning the destroyers. If a destroyer throws, the
			// later ones in the list are skipped and the flag stays false.
			if (!m_IsDisposed)
			{
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
namespace ZalvoBex.ViewModels.Toolpath
{
	public class MiscellaneousValuesOptionsViewModel : ManagedUI.Interop.MiscellaneousValuesOptionsInterop
	{
		/// <summary>
		/// A separate flag from the base class's private field of the same name; only this class's
		/// Dispose sets it.
		/// </summary>
		private bool m_IsDisposed;
		private System.Windows.Input.ICommand m_SetToPostValuesCommand;
		private System.Windows.Input.ICommand m_SetToOperationDefaultsCommand;



		private void Custom_OnViewModelDestroyed()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
			}
		}

		private void InitLifetimeCustom()
		{
		}
		[DisplayName("SetToPostValuesCommand")]
		public System.Windows.Input.ICommand SetToPostValuesCommand
		{
			get
			{
				return m_SetToPostValuesCommand;
			}
		}
		private void DestroySetToPostValuesCommandProperty()
		{
			// Sets the protected flag shared with the base; nothing in these classes clears it
			// again.
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand oldValue = m_SetToPostValuesCommand;
			// The field is cleared and PropertyChanged raised before the old command is disposed,
			// so listeners see null while the old command is still undisposed.
			m_SetToPostValuesCommand = null;
			RaisePropertyChanged("SetToPostValuesCommand");
			// An ICommand is not necessarily IDisposable, so the old value is disposed only when
			// its runtime type implements the interface.
			System.IDisposable disposable = oldValue as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			GC.KeepAlive(this);
		}
		[DisplayName("SetToOperationDefaultsCommand")]
		public System.Windows.Input.ICommand SetToOperationDefaultsCommand
		{
			get
			{
				return m_SetToOperationDefaultsCommand;
			}
		}
		private void DestroySetToOperationDefaultsCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand oldValue = m_SetToOperationDefaultsCommand;
			m_SetToOperationDefaultsCommand = null;
			RaisePropertyChanged("SetToOperationDefaultsCommand");
			System.IDisposable disposable = oldValue as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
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
					// The base teardown runs the destroyers and releases the observer and the
					// handle.
					base.Dispose(true);
				}
				return;
			}
			try
			{
			}
			finally
			{
				// The base ignores false, so nothing is released on this path.
				base.Dispose(false);
			}
		}

		public unsafe MiscellaneousValuesOptionsViewModel(IMiscellaneousValuesOptions* model)
			: base(model)
		{
			// Each command is registered for teardown right after it is created, which sets the
			// disposal order: SetToPostValues first, then SetToOperationDefaults.
			m_SetToPostValuesCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SetToPostValues");
			RegisterPropertyDestroyer(DestroySetToPostValuesCommandProperty);
			m_SetToOperationDefaultsCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SetToOperationDefaults");
			RegisterPropertyDestroyer(DestroySetToOperationDefaultsCommandProperty);
			InitLifetimeCustom();
		}
	}
}
