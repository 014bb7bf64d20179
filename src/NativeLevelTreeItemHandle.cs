/*
 * Owns a native block built from an ILevelTreeItem pointer: Module1.NewBlock allocates it,
 * op_MemberSelection reads the item pointer stored at its start, and Dispose or the finalizer
 * releases it through Module1.ReleaseBlock with no reset callback.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class NativeLevelTreeItemHandle : IDisposable
{
	private unsafe NativeLevelTreeItemBlock* pPtr;

	public unsafe Cnc.Levels.Observable.ILevelTreeItem* op_MemberSelection()
	{
		Cnc.Levels.Observable.ILevelTreeItem* result = *(Cnc.Levels.Observable.ILevelTreeItem**)pPtr;
		// Keeps the handle reachable so the finalizer cannot release the block during the read.
		GC.KeepAlive(this);
		return result;
	}

	~NativeLevelTreeItemHandle()
	{
		Dispose(false);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DestroyNative();
			return;
		}
		FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe NativeLevelTreeItemHandle(Cnc.Levels.Observable.ILevelTreeItem* p)
	{
		pPtr = Module1.NewBlock<NativeLevelTreeItemBlock>(p);
	}

	private unsafe void DestroyNative()
	{
		Module1.ReleaseBlock(ref pPtr, null);
	}

	private void FinalizeNative()
	{
		DestroyNative();
	}
}
