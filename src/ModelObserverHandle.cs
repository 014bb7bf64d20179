/*
 * Owns the native block holding a property observer from Module1.AttachPropertyObserver. reset
 * hands it to Module1.ResetModelObserver, and both Dispose paths end in Module1.ReleaseBlock.
 */
using Cnc.Planes.Observable;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;

public sealed partial class ModelObserverHandle : IDisposable
{
	private unsafe NativeInterop.ModelObserverBlock* pPtr;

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
		// The block is already released, so the runtime is told to skip finalizing this object.
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe ModelObserverHandle(NativeInterop.NativeObserver* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ModelObserverBlock>(p);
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
