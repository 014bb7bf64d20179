/*
 * Holds a group collection observer pointer in a native block built by Module1.NewBlock. The two
 * accessors read that pointer in two ways: directly, or through Module1.Held. reset forwards to
 * Module1.ResetCollectionObserver. Disposal and finalization both go through DestroyPointer, which
 * gives reset to Module1.ReleaseBlock as its callback.
 */
using ManagedUI.Interop;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class GroupObserverHandle : IDisposable
{
	private unsafe GroupObserverBlock* pPtr;

	/// <summary>
	/// GetValue and op_MemberSelection return the same stored pointer; op_MemberSelection gives null for a released block.
	/// </summary>
	public unsafe GroupCollectionObserver* GetValue()
	{
		// Dereferences pPtr itself, so the block must still exist.
		GroupCollectionObserver* result = *(GroupCollectionObserver**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe GroupCollectionObserver* op_MemberSelection()
	{
		GroupCollectionObserver* result = (GroupCollectionObserver*)Module1.Held(pPtr);
		GC.KeepAlive(this);
		return result;
	}

	public unsafe void reset()
	{
		Module1.ResetCollectionObserver(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches reach DestroyPointer, because FinalizePointer only forwards to it.
		if (disposing)
		{
			DestroyPointer();
			return;
		}
		FinalizePointer();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe GroupObserverHandle(GroupCollectionObserver* p)
	{
		pPtr = Module1.NewBlock<GroupObserverBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// pPtr is passed by reference, which lets ReleaseBlock update the field.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
