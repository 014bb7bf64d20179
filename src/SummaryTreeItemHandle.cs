/*
 * Holds an IEntitySummaryTreeItem pointer in a native block from Module1.NewBlock and lends it out
 * through op_MemberSelection. Both dispose paths release the block through Module1.ReleaseBlock
 * without a callback.
 */
using Cnc.Levels.Observable;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class SummaryTreeItemHandle : IDisposable
{
	private unsafe SummaryTreeItemBlock* pPtr;

	public unsafe IEntitySummaryTreeItem* op_MemberSelection()
	{
		// Reads the first slot of the block directly, so the block must not have been released.
		IEntitySummaryTreeItem* result = *(IEntitySummaryTreeItem**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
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

	public unsafe SummaryTreeItemHandle(IEntitySummaryTreeItem* p)
	{
		pPtr = Module1.NewBlock<SummaryTreeItemBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// null takes the place of the reset callback used by the observer handles.
		Module1.ReleaseBlock(ref pPtr, null);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
