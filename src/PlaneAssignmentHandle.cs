/*
 * Owns a native block whose first field is the editable plane-assignment pointer. Both accessors
 * read that field, reset goes to Module1.ResetNativeModel, and Dispose(true) and Dispose(false)
 * both release the block through Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public sealed partial class PlaneAssignmentHandle : IDisposable
{
	private unsafe PlaneAssignmentBlock* pPtr;

	public unsafe IPlaneTreeItem.IEditablePlaneAssignment* GetPlaneAssignmentPointer()
	{
		// Reads the block's first pointer-sized field with no null check, so pPtr must still refer
		// to a live block.
		IPlaneTreeItem.IEditablePlaneAssignment* result = *(IPlaneTreeItem.IEditablePlaneAssignment**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IPlaneTreeItem.IEditablePlaneAssignment* op_MemberSelection()
	{
		IPlaneTreeItem.IEditablePlaneAssignment* result = *(IPlaneTreeItem.IEditablePlaneAssignment**)pPtr;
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

	public unsafe PlaneAssignmentHandle(IPlaneTreeItem.IEditablePlaneAssignment* p)
	{
		pPtr = Module1.NewBlock<PlaneAssignmentBlock>(p);
	}

	private unsafe void OnDispose()
	{
		// The field is passed by reference with reset as a delegate.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void OnFinalize()
	{
		OnDispose();
	}
}
