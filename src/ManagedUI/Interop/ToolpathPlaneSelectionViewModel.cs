/*
 * Exposes a native toolpath plane-selection model to managed UI as plane references, an X/Y/Z
 * origin and three host commands. A handle class owns a native block holding the model pointer,
 * and an observer class owns the block for the property observer; both release through
 * Module1.ReleaseBlock with their reset method. The interop base forwards native property changes
 * to PropertyChanged and adds InitializePlaneReferences, which builds a plane-reference collection
 * view model from a native collection pointer. The derived view model fetches every sub-model and
 * command by name in its constructor. Dispose(true) runs its seven destroyers in registration
 * order before releasing the observer and the model handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public sealed partial class ToolpathPlaneSelectionNativeHandle : IDisposable
{
	/// <summary>
	/// Native block whose first pointer-sized field is the plane-selection model pointer.
	/// </summary>
	private unsafe NativeInterop.ToolpathPlaneSelectionBlock* pPtr;

	public unsafe IToolpathPlaneSelection* GetNativeModel()
	{
		// Reads the model pointer out of the first field of the block rather than returning the
		// block address itself.
		IToolpathPlaneSelection* result = *(IToolpathPlaneSelection**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IToolpathPlaneSelection* op_MemberSelection()
	{
		return GetNativeModel();
	}

	public unsafe void reset()
	{
		// Passed to ReleaseBlock as the callback in DestroyHandle; KeepAlive holds this handle
		// reachable until the native reset call has returned.
		NativeModule.ResetToolpathPlaneSelectionModel(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both paths reach DestroyHandle, because FinalizeHandle only forwards to it.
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

	public unsafe ToolpathPlaneSelectionNativeHandle(IToolpathPlaneSelection* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ToolpathPlaneSelectionBlock>(p);
	}

	private unsafe void DestroyHandle()
	{
		// The field is passed by reference, which lets ReleaseBlock write back to pPtr.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		DestroyHandle();
	}
}

public sealed partial class ToolpathPlaneSelectionObserver : IDisposable
{
	/// <summary>
	/// Block for the observer created by AttachPropertyObserver in the interop constructor.
	/// </summary>
	private unsafe NativeInterop.ToolpathPlaneSelectionObserverBlock* pPtr;

	public unsafe void reset()
	{
		NativeModule.ResetToolpathPlaneSelectionObserver(pPtr);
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

	public unsafe ToolpathPlaneSelectionObserver(NativeInterop.NativeObserver* p)
	{
		// Receives the NativeObserver pointer returned by Module1.AttachPropertyObserver and
		// stores it in a new block.
		pPtr = Module1.NewBlock<NativeInterop.ToolpathPlaneSelectionObserverBlock>(p);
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
	public partial class ToolpathPlaneSelectionInterop : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName = null;

		public static string ErrorSeverity = null;

		public static string WarningSeverity = null;

		public static string InformationSeverity = null;

		private event PropertyChangedEventHandler _PropertyChanged;

		private event EventHandler<DataErrorsChangedEventArgs> _ErrorsChanged;

		/// <summary>
		/// Disposed last in Dispose(true), so the native model is still held while the destroyers
		/// and the observer are torn down.
		/// </summary>
		protected readonly ToolpathPlaneSelectionNativeHandle m_spNativeModel;
		protected unsafe IObservableModelProxy* m_pModelProxy;
		protected bool m_InPropertyDestroyer;
		private readonly ToolpathPlaneSelectionObserver m_spModelObserver;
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
			// Copied to a local so a concurrent handler removal between the null check and the
			// call cannot leave a null delegate.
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
		public unsafe IToolpathPlaneSelection* RawNativeModel
		{
			get
			{
				// KeepAlive holds this wrapper, and with it the handle, reachable until the
				// pointer has been read.
				IToolpathPlaneSelection* result = m_spNativeModel.GetNativeModel();
				GC.KeepAlive(this);
				return result;
			}
		}
		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// On the first registration m_PropertyDestroyer is null, the test short-circuits, and
			// Combine(null, d) yields d alone. A second, different destroyer is not found,
			// LastIndexOf returns -1, and the list grows to two. Registering the first one again
			// finds it at index 0 and leaves the list unchanged.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
			{
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
			}
			GC.KeepAlive(this);
		}
		protected unsafe void InitializePlaneReferences(ref ZalvoBex.ViewModels.Planes.PlaneReferenceViewModelCollection field, Cnc.Planes.Observable.IPlaneReferenceCollection* collection)
		{
			// Assigns through the ref parameter, which lets a derived class fill its own private
			// collection field from this base helper.
			field = new ZalvoBex.ViewModels.Planes.PlaneReferenceViewModelCollection(collection);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The nested finally blocks dispose the observer and then the handle even if a
			// destroyer or the observer's Dispose throws; with false nothing happens.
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

		protected unsafe ToolpathPlaneSelectionInterop(IToolpathPlaneSelection* model)
		{
			m_spNativeModel = new ToolpathPlaneSelectionNativeHandle(model);
			// The model pointer is reinterpreted as the proxy at the same address, and every later
			// GetModel and HostCommand call goes through it.
			m_pModelProxy = (IObservableModelProxy*)model;
			// Binds the virtual RaisePropertyChanged before the derived constructor has filled
			// PlaneReferences, the origins or the commands.
			m_spModelObserver = new ToolpathPlaneSelectionObserver(Module1.AttachPropertyObserver(m_pModelProxy, RaisePropertyChanged));
			InitLifetimeMonitoring();
		}

		private void DestroyViewModel()
		{
			// Blocks a second run of the destroyers. If one throws, the later destroyers are
			// skipped and the flag stays false.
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
	public class ToolpathPlaneSelectionViewModel : ManagedUI.Interop.ToolpathPlaneSelectionInterop
	{
		/// <summary>
		/// A separate flag from the base class's private field of the same name; only this class's
		/// Dispose sets it.
		/// </summary>
		private bool m_IsDisposed;
		private ZalvoBex.ViewModels.Planes.PlaneReferenceViewModelCollection m_PlaneReferences;
		private ManagedUI.Interop.EditableDoubleViewModel m_OriginX;
		private ManagedUI.Interop.EditableDoubleViewModel m_OriginY;
		private ManagedUI.Interop.EditableDoubleViewModel m_OriginZ;
		private System.Windows.Input.ICommand m_CreateNewPlaneCommand;
		private System.Windows.Input.ICommand m_SelectOriginCommand;
		private System.Windows.Input.ICommand m_CopyToCommand;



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
		public ZalvoBex.ViewModels.Planes.PlaneReferenceViewModelCollection PlaneReferences
		{
			get
			{
				return m_PlaneReferences;
			}
		}
		private void DestroyPlaneReferencesProperty()
		{
			// Sets the protected flag shared with the base; nothing in these classes clears it
			// again.
			m_InPropertyDestroyer = true;
			ZalvoBex.ViewModels.Planes.PlaneReferenceViewModelCollection planeReferenceViewModelCollection = m_PlaneReferences;
			m_PlaneReferences = null;
			// Raised after the field is nulled but before the old collection is disposed, so
			// listeners see null while the collection is still undisposed.
			RaisePropertyChanged("PlaneReferences");
			if (planeReferenceViewModelCollection != null)
			{
				planeReferenceViewModelCollection.Dispose();
			}
			GC.KeepAlive(this);
		}
		private void DestroyOriginXProperty()
		{
			m_InPropertyDestroyer = true;
			ManagedUI.Interop.EditableDoubleViewModel editableDoubleViewModel = m_OriginX;
			m_OriginX = null;
			RaisePropertyChanged("OriginX");
			if (editableDoubleViewModel != null)
			{
				editableDoubleViewModel.Dispose();
			}
			GC.KeepAlive(this);
		}
		private void DestroyOriginYProperty()
		{
			m_InPropertyDestroyer = true;
			ManagedUI.Interop.EditableDoubleViewModel editableDoubleViewModel = m_OriginY;
			m_OriginY = null;
			RaisePropertyChanged("OriginY");
			if (editableDoubleViewModel != null)
			{
				editableDoubleViewModel.Dispose();
			}
			GC.KeepAlive(this);
		}
		private void DestroyOriginZProperty()
		{
			m_InPropertyDestroyer = true;
			ManagedUI.Interop.EditableDoubleViewModel editableDoubleViewModel = m_OriginZ;
			m_OriginZ = null;
			RaisePropertyChanged("OriginZ");
			if (editableDoubleViewModel != null)
			{
				editableDoubleViewModel.Dispose();
			}
			GC.KeepAlive(this);
		}
		[DisplayName("CreateNewPlaneCommand")]
		public System.Windows.Input.ICommand CreateNewPlaneCommand
		{
			get
			{
				return m_CreateNewPlaneCommand;
			}
		}
		private void DestroyCreateNewPlaneCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand oldValue = m_CreateNewPlaneCommand;
			m_CreateNewPlaneCommand = null;
			RaisePropertyChanged("CreateNewPlaneCommand");
			// An ICommand is not necessarily IDisposable, so the old command is disposed only when
			// its runtime type implements it.
			System.IDisposable disposable = oldValue as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			GC.KeepAlive(this);
		}
		[DisplayName("SelectOriginCommand")]
		public System.Windows.Input.ICommand SelectOriginCommand
		{
			get
			{
				return m_SelectOriginCommand;
			}
		}
		private void DestroySelectOriginCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand oldValue = m_SelectOriginCommand;
			m_SelectOriginCommand = null;
			RaisePropertyChanged("SelectOriginCommand");
			System.IDisposable disposable = oldValue as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			GC.KeepAlive(this);
		}
		[DisplayName("CopyToCommand")]
		public System.Windows.Input.ICommand CopyToCommand
		{
			get
			{
				return m_CopyToCommand;
			}
		}
		private void DestroyCopyToCommandProperty()
		{
			m_InPropertyDestroyer = true;
			System.Windows.Input.ICommand oldValue = m_CopyToCommand;
			m_CopyToCommand = null;
			RaisePropertyChanged("CopyToCommand");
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
					// The base teardown runs the seven destroyers in registration order, then
					// releases the observer and the model handle.
					base.Dispose(true);
				}
				return;
			}
			try
			{
			}
			finally
			{
				// The base does nothing for false, so no native resource is released here.
				base.Dispose(false);
			}
		}

		public unsafe ToolpathPlaneSelectionViewModel(IToolpathPlaneSelection* model)
			: base(model)
		{
			// The generic GetModel result is cast to the plane reference collection interface and
			// passed to InitializePlaneReferences, which assigns m_PlaneReferences by ref.
			InitializePlaneReferences(ref m_PlaneReferences, (Cnc.Planes.Observable.IPlaneReferenceCollection*)m_pModelProxy->GetModel("PlaneReferences"));
			RegisterPropertyDestroyer(DestroyPlaneReferencesProperty);
			// Each origin coordinate is its own sub-model looked up by name and wrapped as an
			// editable double view model, with its destroyer registered immediately after.
			m_OriginX = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("OriginX"));
			RegisterPropertyDestroyer(DestroyOriginXProperty);
			m_OriginY = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("OriginY"));
			RegisterPropertyDestroyer(DestroyOriginYProperty);
			m_OriginZ = new ManagedUI.Interop.EditableDoubleViewModel(m_pModelProxy->GetModel("OriginZ"));
			RegisterPropertyDestroyer(DestroyOriginZProperty);
			// Commands are created last, so they are also destroyed last, after the plane
			// references and the three origin view models.
			m_CreateNewPlaneCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "CreateNewPlane");
			RegisterPropertyDestroyer(DestroyCreateNewPlaneCommandProperty);
			m_SelectOriginCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectOrigin");
			RegisterPropertyDestroyer(DestroySelectOriginCommandProperty);
			m_CopyToCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "CopyTo");
			RegisterPropertyDestroyer(DestroyCopyToCommandProperty);
			InitLifetimeCustom();
		}

		public ManagedUI.Interop.EditableDoubleViewModel OriginX
		{
			get { return m_OriginX; }
		}

		public ManagedUI.Interop.EditableDoubleViewModel OriginY
		{
			get { return m_OriginY; }
		}

		public ManagedUI.Interop.EditableDoubleViewModel OriginZ
		{
			get { return m_OriginZ; }
		}
	}
}
