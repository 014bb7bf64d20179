/*
 * Keeps an ITreeItem pointer in a native block made by Module1.NewBlock. The block is released
 * through Module1.ReleaseBlock on both the dispose path and the finalize path. No accessor is
 * declared here, and no reset callback is passed.
 */
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class LevelReferenceHandle : IDisposable
{
	private unsafe LevelReferenceBlock* pPtr;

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

	public unsafe LevelReferenceHandle(Cnc.Common.Observable.ITreeItem* p)
	{
		pPtr = Module1.NewBlock<LevelReferenceBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// null stands in the callback position where other handles pass reset.
		Module1.ReleaseBlock(ref pPtr, null);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
