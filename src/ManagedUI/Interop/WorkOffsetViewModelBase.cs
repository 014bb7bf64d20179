/*
 * Base for editable work-offset display view-models. The native pointer goes into a
 * WorkOffsetDisplayHandle and is reused as the observable proxy. A WorkOffsetObserverHandle keeps
 * the property observer whose callbacks become PropertyChanged events. Disposal runs the
 * registered destroyers, then releases the observer and model handles in that order.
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
	public partial class WorkOffsetViewModelBase : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName;

		public static string ErrorSeverity;

		public static string WarningSeverity;

		public static string InformationSeverity;

		private PropertyChangedEventHandler m_PropertyChanged;

		private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChanged;

		protected readonly WorkOffsetDisplayHandle m_spNativeModel;

		protected unsafe IObservableModelProxy* m_pModelProxy;

		protected bool m_InPropertyDestroyer;

		private readonly WorkOffsetObserverHandle m_spModelObserver;

		private bool m_IsDisposed;

		private Action m_PropertyDestroyer;

		private void OnFinalize()
		{
		}

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Handlers are combined under the instance lock taken by Synchronized, so parallel
				// add and remove calls each see the other's result.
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
			// With no subscribers the delegate is null and nothing is raised.
			m_PropertyChanged?.Invoke(sender, args);
		}

		/// <summary>
		/// This is passed to AttachPropertyObserver in the constructor, so native property notices
		/// arrive here and leave as PropertyChanged with this as sender.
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
		public unsafe IPlaneTreeItem.IEditableWorkOffsetDisplay* RawNativeModel
		{
			get
			{
				// The display pointer is read from the first field of the handle's block, so this
				// must not be used after Dispose has released it.
				IPlaneTreeItem.IEditableWorkOffsetDisplay* result = m_spNativeModel.GetWorkOffsetDisplayPointer();
				GC.KeepAlive(this);
				return result;
			}
		}

		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// A destroyer is appended only if no equal delegate (same target and method) is
			// present. Delegate.Combine accepts a null left side, so the first destroyer becomes
			// the list.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Only explicit disposal tears anything down: OnDispose first, then the observer, then the
		/// model it watches. Each step is reached through finally even after an exception.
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

		protected unsafe WorkOffsetViewModelBase(IPlaneTreeItem.IEditableWorkOffsetDisplay* model)
		{
			m_spNativeModel = new WorkOffsetDisplayHandle(model);
			// The display pointer and the proxy pointer are the same native address, cast to two
			// views.
			m_pModelProxy = (IObservableModelProxy*)model;
			// The observer handle is created after the model handle and disposed before it.
			m_spModelObserver = new WorkOffsetObserverHandle(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
		}

		private void OnDispose()
		{
			if (!m_IsDisposed)
			{
				// Destroyers run before m_IsDisposed is set. If one throws, the flag stays false
				// and a later Dispose runs the whole list again.
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
