/*
 * Base for a select-level view model that owns two handles: one for the native ISelectLevel model
 * and one for the property observer attached to the same model. Host notices arrive through
 * RaisePropertyChanged. Error notices are raised by hand through RaiseErrorsChanged. Disposal runs
 * the registered property destroyers, then the observer handle, then the native model handle.
 * Event accessors and native-pointer getters call GC.KeepAlive so the instance stays reachable
 * until they return.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cnc.Levels.Observable;
using ZalvoBex.ViewModels.Common;

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class SelectLevelViewModelBase : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName;

		public static string ErrorSeverity;

		public static string WarningSeverity;

		public static string InformationSeverity;

		private PropertyChangedEventHandler m_PropertyChanged;

		private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChanged;

		/// <summary>
		/// Owns the native model and is disposed last, after the observer handle.
		/// </summary>
		protected readonly global::NativeSelectLevelHandle m_spNativeModel;

		/// <summary>
		/// The same model pointer read as an observable proxy. It is used only to attach the
		/// observer.
		/// </summary>
		protected unsafe global::IObservableModelProxy* m_pModelProxy;

		/// <summary>
		/// Set by property destroyers while they clear a value, so notifications raised during
		/// teardown can be told apart.
		/// </summary>
		protected bool m_InPropertyDestroyer;

		/// <summary>
		/// Owns the property observer. Dispose releases it before the native model handle.
		/// </summary>
		private readonly global::ViewModelObserverHandle m_spModelObserver;

		/// <summary>
		/// Guards ReleaseViewModel so the destroyers run at most once after a run that succeeds.
		/// </summary>
		private bool m_IsDisposed;

		private Action m_PropertyDestroyer;

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			// Synchronized accessors lock this instance so concurrent subscribe and unsubscribe do
			// not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(m_PropertyChanged, value);
				// Keeps the instance reachable until the handler list has been updated.
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(m_PropertyChanged, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The sender passes through unchanged. RaisePropertyChanged supplies this as the sender.
		/// </summary>
		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			m_PropertyChanged?.Invoke(sender, e);
		}

		public virtual void RaisePropertyChanged(string propertyName)
		{
			raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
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

		protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			m_ErrorsChanged?.Invoke(sender, e);
		}

		public bool IsInvalid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		/// <summary>
		/// Browsable(false) keeps the raw pointer out of property grids, which the class's
		/// ExpandableObjectConverter would otherwise expand.
		/// </summary>
		[Browsable(false)]
		public unsafe Cnc.Levels.Observable.ISelectLevel* RawNativeModel
		{
			get
			{
				// Read through the native handle on each call, so the result follows whatever the
				// handle holds at that moment.
				Cnc.Levels.Observable.ISelectLevel* result = m_spNativeModel.GetNativeSelectLevel();
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Adds a destroyer only once; re-registering the same delegate is ignored, so each
		/// destroyer runs at most once per teardown.
		/// </summary>
		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// Array.LastIndexOf compares by delegate equality, meaning the same method on the same
			// target.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Releases the view model, then the observer, then the native model; nested finally blocks
		/// make each step run even if an earlier one throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseViewModel();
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

		public void RaiseErrorsChanged(string propertyName)
		{
			// Subscribers receive this instance as the sender, with the property name in the event
			// arguments.
			raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
		}

		protected unsafe SelectLevelViewModelBase(ISelectLevel* model)
		{
			m_spNativeModel = new global::NativeSelectLevelHandle(model);
			// The ISelectLevel pointer is read directly as an IObservableModelProxy pointer at the
			// same address.
			m_pModelProxy = (IObservableModelProxy*)model;
			// The host's notices call RaisePropertyChanged with the host's property name. The
			// method group binds virtually, so overrides receive them.
			m_spModelObserver = new global::ViewModelObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
		}

		private void ReleaseViewModel()
		{
			if (!m_IsDisposed)
			{
				// If a destroyer throws, m_IsDisposed stays false, while Dispose's finally blocks
				// still release the observer and the native model.
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
