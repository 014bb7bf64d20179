/*
 * Owns a 16-byte WorkOffsetValuesObserverBlock built around a WorkOffsetValueNode pointer and
 * returns that node through the member-selection operator. Reset goes through
 * Module1.ResetValuesObserver. Either Dispose mode passes the field by reference, together with
 * reset, to Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class WorkOffsetValuesObserverHandle : IDisposable
{
	/// <summary>
	/// Block whose first field holds a WorkOffsetValueNode pointer.
	/// </summary>
	private unsafe NativeInterop.WorkOffsetValuesObserverBlock* pPtr;

	[SpecialName]
	public unsafe WorkOffsetValueNode* op_MemberSelection()
	{
		// Reads the held pointer through Module1.Held instead of dereferencing pPtr directly, as
		// the other handles do.
		WorkOffsetValueNode* result = (WorkOffsetValueNode*)Module1.Held(pPtr);
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Releases the native block; op_MemberSelection then gives null.
	/// </summary>
	public unsafe void reset()
	{
		Module1.ResetValuesObserver(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose(bool disposing)
	{
		if (disposing)
		{
			OnDispose();
			return;
		}
		OnFinalize();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe WorkOffsetValuesObserverHandle(WorkOffsetValueNode* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.WorkOffsetValuesObserverBlock>(p);
	}

	private unsafe void OnDispose()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void OnFinalize()
	{
		OnDispose();
	}
}
