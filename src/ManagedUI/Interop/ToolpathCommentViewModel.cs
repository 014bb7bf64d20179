/*
 * Binds a native toolpath comment model to managed UI. Two sealed handle classes each own a native
 * block created by Module1.NewBlock. One wraps the model pointer and the other wraps the observer
 * that Module1.AttachPropertyObserver returns, and both give the block back through
 * Module1.ReleaseBlock with their reset method. The interop base class owns one of each and
 * forwards native property changes to PropertyChanged. The derived view model wraps the
 * OutputComment and Comment sub-models as editable bool and string view models. Disposal tears
 * down those child view models first, then the observer, then the model handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public sealed partial class ToolpathCommentNativeHandle : IDisposable
{
	/// <summary>
	/// Points to a native block whose first pointer-sized field holds the model pointer, and
	/// GetNativeModel reads that field.
	/// </summary>
	private unsafe NativeInterop.ToolpathCommentBlock* pPtr;

	public unsafe IToolpathComment* GetNativeModel()
	{
		// Reads the block start as an IToolpathComment*, so this depends on the block keeping the
		// model pointer as its first field.
		IToolpathComment* result = *(IToolpathComment**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IToolpathComment* op_MemberSelection()
	{
		return GetNativeModel();
	}

	public unsafe void reset()
	{
		NativeModule.ResetToolpathCommentModel(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches end in DestroyHandle, because FinalizeHandle only forwards to it, so the
		// block is released whichever way Dispose is reached.
		if (disposing)
		{
			DestroyHandle();
		}
		else
		{
			FinalizeHandle();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe ToolpathCommentNativeHandle(IToolpathComment* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ToolpathCommentBlock>(p);
	}

	private unsafe void DestroyHandle()
	{
		// pPtr is passed by reference, which lets ReleaseBlock write back to the field, and reset
		// is handed over as the callback.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		DestroyHandle();
	}
}

public sealed partial class ToolpathCommentObserver : IDisposable
{
	/// <summary>
	/// Block created from the NativeObserver pointer that the interop constructor gets from
	/// AttachPropertyObserver. It is reset and released the same way as the model handle's block.
	/// </summary>
	private unsafe NativeInterop.ToolpathCommentObserverBlock* pPtr;

	public unsafe void reset()
	{
		NativeModule.ResetToolpathCommentObserver(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DestroyHandle();
		}
		else
		{
			FinalizeHandle();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe ToolpathCommentObserver(NativeInterop.NativeObserver* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ToolpathCommentObserverBlock>(p);
	}

	private unsafe void DestroyHandle()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		DestroyHandle();
	}
}

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class ToolpathCommentInterop : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName = null;

		public static string ErrorSeverity = null;

		public static string WarningSeverity = null;

		public static string InformationSeverity = null;

		private event PropertyChangedEventHandler _PropertyChanged;

		private event EventHandler<DataErrorsChangedEventArgs> _ErrorsChanged;

		/// <summary>
		/// Disposed last in Dispose(true), after the property destroyers and the observer have run.
		/// </summary>
		protected readonly ToolpathCommentNativeHandle m_spNativeModel;
		protected unsafe IObservableModelProxy* m_pModelProxy;
		protected bool m_InPropertyDestroyer;
		private readonly ToolpathCommentObserver m_spModelObserver;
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
		public unsafe IToolpathComment* RawNativeModel
		{
			get
			{
				IToolpathComment* result = m_spNativeModel.GetNativeModel();
				GC.KeepAlive(this);
				return result;
			}
		}
		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// Array.LastIndexOf compares entries by delegate equality, so the same method on the
			// same instance is added only once.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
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

		protected unsafe ToolpathCommentInterop(IToolpathComment* model)
		{
			m_spNativeModel = new ToolpathCommentNativeHandle(model);
			m_pModelProxy = (IObservableModelProxy*)model;
			// The observer handle wraps the result of attaching RaisePropertyChanged to the proxy.
			// Dispose(true) disposes it before the model handle is released.
			m_spModelObserver = new ToolpathCommentObserver(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
			InitLifetimeMonitoring();
		}

		private void DestroyViewModel()
		{
			if (!m_IsDisposed)
			{
				// Runs DestroyOutputCommentProperty and then DestroyCommentProperty, the order in
				// which the derived constructor registered them.
				m_PropertyDestroyer?.Invoke();
				m_IsDisposed = true;
			}
		}
	}
}
namespace ZalvoBex.ViewModels.Toolpath
{
	public class ToolpathCommentViewModel : ManagedUI.Interop.ToolpathCommentInterop
	{
		/// <summary>
		/// A separate flag from the base class's private field of the same name.
		/// </summary>
		private bool m_IsDisposed;
		private ManagedUI.Interop.EditableBoolViewModel m_OutputComment;
		private ManagedUI.Interop.EditableStringViewModel m_Comment;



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
		private void DestroyOutputCommentProperty()
		{
			m_InPropertyDestroyer = true;
			ManagedUI.Interop.EditableBoolViewModel editableBoolViewModel = m_OutputComment;
			m_OutputComment = null;
			// Listeners get the change with the property already null, and the old view model is
			// disposed only afterwards.
			RaisePropertyChanged("OutputComment");
			if (editableBoolViewModel != null)
			{
				// The field's static type is disposed directly here, unlike the command
				// destroyers, which test for IDisposable first.
				editableBoolViewModel.Dispose();
			}
			GC.KeepAlive(this);
		}
		private void DestroyCommentProperty()
		{
			m_InPropertyDestroyer = true;
			ManagedUI.Interop.EditableStringViewModel editableStringViewModel = m_Comment;
			m_Comment = null;
			RaisePropertyChanged("Comment");
			if (editableStringViewModel != null)
			{
				editableStringViewModel.Dispose();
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
					// The base teardown runs the two property destroyers, then releases the
					// observer and the model handle.
					base.Dispose(true);
				}
				return;
			}
			try
			{
			}
			finally
			{
				// base.Dispose(false) does nothing in the base class.
				base.Dispose(false);
			}
		}

		public unsafe ToolpathCommentViewModel(IToolpathComment* model)
			: base(model)
		{
			// Each sub-model is fetched from the proxy by its property name and wrapped at once,
			// and its destroyer is registered straight after so disposal unwinds it in the same
			// order.
			m_OutputComment = new ManagedUI.Interop.EditableBoolViewModel(m_pModelProxy->GetModel("OutputComment"));
			RegisterPropertyDestroyer(DestroyOutputCommentProperty);
			m_Comment = new ManagedUI.Interop.EditableStringViewModel(m_pModelProxy->GetModel("Comment"));
			RegisterPropertyDestroyer(DestroyCommentProperty);
			InitLifetimeCustom();
		}

		public ManagedUI.Interop.EditableBoolViewModel OutputComment
		{
			get { return m_OutputComment; }
		}

		public ManagedUI.Interop.EditableStringViewModel Comment
		{
			get { return m_Comment; }
		}
	}
}
