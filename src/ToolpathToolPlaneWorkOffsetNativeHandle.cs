/*
 * Two disposable handles, each owning a 16-byte native holder.
 * ToolpathToolPlaneWorkOffsetNativeHandle holds an IToolpathToolPlaneWorkOffset pointer and
 * returns it through GetNativeModel or the member-selection operator, while
 * ToolpathToolPlaneWorkOffsetObserver holds a NativeObserver pointer. Each is created by
 * Module1.NewBlock and released by Module1.ReleaseBlock, which takes the field by reference and
 * the handle's reset. Each reset calls a NativeModule routine specific to the model or observer
 * kind.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public sealed partial class ToolpathToolPlaneWorkOffsetNativeHandle : IDisposable
{
	/// <summary>
	/// The native block's first field holds the IToolpathToolPlaneWorkOffset pointer.
	/// </summary>
	private unsafe NativeInterop.ToolpathToolPlaneWorkOffsetBlock* pPtr;

	public unsafe IToolpathToolPlaneWorkOffset* GetNativeModel()
	{
		IToolpathToolPlaneWorkOffset* result = *(IToolpathToolPlaneWorkOffset**)pPtr;
		// Keeps this wrapper reachable until the pointer has been read.
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IToolpathToolPlaneWorkOffset* op_MemberSelection()
	{
		// Delegates to GetNativeModel, so both routes read the same first word and keep the handle
		// alive the same way.
		return GetNativeModel();
	}

	public unsafe void reset()
	{
		NativeModule.ResetToolpathToolPlaneWorkOffsetModel(pPtr);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Explicit disposal calls DestroyHandle and the finalizer path calls FinalizeHandle.
	/// </summary>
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
		// Finalization stays possible if Dispose(true) throws.
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe ToolpathToolPlaneWorkOffsetNativeHandle(IToolpathToolPlaneWorkOffset* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ToolpathToolPlaneWorkOffsetBlock>(p);
	}

	private unsafe void DestroyHandle()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		// The finalizer route does the same release as explicit disposal.
		DestroyHandle();
	}
}

public sealed partial class ToolpathToolPlaneWorkOffsetObserver : IDisposable
{
	private unsafe NativeInterop.ToolpathToolPlaneWorkOffsetObserverBlock* pPtr;

	public unsafe void reset()
	{
		NativeModule.ResetToolpathToolPlaneWorkOffsetObserver(pPtr);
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

	public unsafe ToolpathToolPlaneWorkOffsetObserver(NativeInterop.NativeObserver* p)
	{
		// The holder's first word becomes this NativeObserver pointer, and reset later passes the
		// holder to ResetToolpathToolPlaneWorkOffsetObserver.
		pPtr = Module1.NewBlock<NativeInterop.ToolpathToolPlaneWorkOffsetObserverBlock>(p);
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
