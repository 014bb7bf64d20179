/*
 * Keeps an IGroupReference pointer in a native block made by Module1.NewBlock and gives it back
 * through op_MemberSelection. Disposal and finalization both release the block through
 * Module1.ReleaseBlock.
 */
using Cnc.Levels.Observable;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class GroupReferenceHandle : IDisposable
{
	private unsafe GroupReferenceBlock* pPtr;

	public unsafe IGroupReference* op_MemberSelection()
	{
		// Reads the stored pointer directly from the block, with no check that the block is still
		// held.
		IGroupReference* result = *(IGroupReference**)pPtr;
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

	public unsafe GroupReferenceHandle(IGroupReference* p)
	{
		pPtr = Module1.NewBlock<GroupReferenceBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// No callback is passed here, unlike the observer and wrapping handles, which pass reset.
		Module1.ReleaseBlock(ref pPtr, null);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
