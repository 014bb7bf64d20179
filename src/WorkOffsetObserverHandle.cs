/*
 * Owns the native block for a work-offset property observer. reset passes it to
 * Module1.ResetModelObserver, and every Dispose path releases it through Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;

public sealed partial class WorkOffsetObserverHandle : IDisposable
{
	private unsafe NativeInterop.WorkOffsetObserverBlock* pPtr;

	public unsafe void reset()
	{
		Module1.ResetModelObserver(pPtr);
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
		// The block is released, so finalization of this object is suppressed.
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe WorkOffsetObserverHandle(NativeInterop.NativeObserver* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.WorkOffsetObserverBlock>(p);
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
