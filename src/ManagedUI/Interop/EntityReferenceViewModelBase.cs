/*
 * Base view model for a native entity reference. Construction wraps the native model in an owning
 * handle. The same pointer is viewed as an observable proxy, and a property observer is attached
 * whose callback is RaisePropertyChanged. PropertyChanged and ErrorsChanged keep their handlers in
 * private delegate fields, changed under a lock on the instance. Disposal first runs the
 * registered property destroyer once, then disposes the observer handle, then the native model
 * handle.
 */
using Cnc.Levels.Observable;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class EntityReferenceViewModelBase : IViewModelBase, IDisposable
	{
		/// <summary>
		/// Backing delegate for PropertyChanged; null while nobody is subscribed.
		/// </summary>
		private PropertyChangedEventHandler m_PropertyChanged;

		private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChanged;

		public static string IsInvalidPropertyName;

		public static string ErrorSeverity;

		public static string WarningSeverity;

		public static string InformationSeverity;

		protected readonly EntityReferenceHandle m_spNativeModel;

		/// <summary>
		/// The model pointer reinterpreted as a proxy; derived view models use it to reach the
		/// native model.
		/// </summary>
		protected unsafe IObservableModelProxy* m_pModelProxy;

		protected bool m_InPropertyDestroyer;

		private readonly EntityReferenceObserverHandle m_spModelObserver;

		private bool m_IsDisposed;

		private Action m_PropertyDestroyer;

		private void InitializeMembers()
		{
		}

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			// Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
			// cannot lose a handler between the read and the write in Combine.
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

		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Reading the field into a local means a handler removed between the null check and
			// the call cannot turn the call into a null invocation.
			PropertyChangedEventHandler propertyChangedEventHandler = this.m_PropertyChanged;
			if (propertyChangedEventHandler != null)
			{
				propertyChangedEventHandler(sender, e);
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
			EventHandler<DataErrorsChangedEventArgs> eventHandler = this.m_ErrorsChanged;
			if (eventHandler != null)
			{
				eventHandler(sender, e);
			}
		}

		public void RaiseErrorsChanged(string propertyName)
		{
			raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
		}

		[Browsable(false)]
		public unsafe IEntityReference* RawNativeModel
		{
			get
			{
				// The handle owns the pointer; this property only lends it out, so it must not be
				// released by the caller.
				IEntityReference* result = m_spNativeModel.GetReference();
				GC.KeepAlive(this);
				return result;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Each step sits in a finally, so the observer handle and then the native handle are
			// disposed even if an earlier step throws. With disposing false, nothing is released
			// here.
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

		protected unsafe EntityReferenceViewModelBase(IEntityReference* model)
		{
			m_spNativeModel = new EntityReferenceHandle(model);
			// The same native pointer, seen as an IObservableModelProxy. It must be assigned
			// before the next line reads it.
			m_pModelProxy = (IObservableModelProxy*)model;
			// RaisePropertyChanged goes to the native observer as its callback, so each name that
			// observer reports is raised as a PropertyChanged event.
			m_spModelObserver = new EntityReferenceObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
			InitializeMembers();
		}

		private void DestroyViewModel()
		{
			// m_IsDisposed lets the destroyer run at most once, even when Dispose is called
			// repeatedly.
			if (!m_IsDisposed)
			{
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
