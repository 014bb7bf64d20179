/*
 * Owns one native block, made by Module1.NewBlock around a PlaneAssignmentValueNode pointer, and
 * gives it back through Module1.ReleaseBlock. Dispose(true) and Dispose(false) both end in
 * OnDispose, so the block is released either way. PlaneAssignmentEditor reads the node with
 * op_MemberSelection to detach it, then calls reset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using NativeInterop;

public sealed partial class AssignmentValuesObserverHandle : IDisposable
{
	/// <summary>
	/// Block whose first field holds a PlaneAssignmentValueNode pointer. op_MemberSelection dereferences it.
	/// </summary>
	private unsafe NativeInterop.AssignmentValuesObserverBlock* pPtr;

	[SpecialName]
	public unsafe PlaneAssignmentValueNode* op_MemberSelection()
	{
		PlaneAssignmentValueNode* result = (PlaneAssignmentValueNode*)Module1.Held(pPtr);
		// Keeps the handle reachable until pPtr has been read.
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

	public unsafe AssignmentValuesObserverHandle(PlaneAssignmentValueNode* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.AssignmentValuesObserverBlock>(p);
	}

	private unsafe void OnDispose()
	{
		// pPtr is passed by reference, so ReleaseBlock can change the field itself; reset goes
		// along as a delegate.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void OnFinalize()
	{
		OnDispose();
	}
}
