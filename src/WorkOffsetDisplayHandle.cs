/*
 * Holds the editable work-offset display pointer in the first field of a native block from
 * Module1.NewBlock. GetWorkOffsetDisplayPointer and op_MemberSelection both read that field.
 * Module1.ResetNativeModel handles reset, and both disposal paths reach Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class WorkOffsetDisplayHandle : IDisposable
{
	private unsafe NativeInterop.WorkOffsetDisplayBlock* pPtr;

	public unsafe IPlaneTreeItem.IEditableWorkOffsetDisplay* GetWorkOffsetDisplayPointer()
	{
		// There is no null check here; pPtr must point to a live block when this runs.
		IPlaneTreeItem.IEditableWorkOffsetDisplay* result = *(IPlaneTreeItem.IEditableWorkOffsetDisplay**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IPlaneTreeItem.IEditableWorkOffsetDisplay* op_MemberSelection()
	{
		IPlaneTreeItem.IEditableWorkOffsetDisplay* result = *(IPlaneTreeItem.IEditableWorkOffsetDisplay**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe void reset()
	{
		Module1.ResetNativeModel(pPtr);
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

	public unsafe WorkOffsetDisplayHandle(IPlaneTreeItem.IEditableWorkOffsetDisplay* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.WorkOffsetDisplayBlock>(p);
	}

	private unsafe void OnDispose()
	{
		// ReleaseBlock gets the field by reference and reset as a delegate.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void OnFinalize()
	{
		OnDispose();
	}
}
