/*
 * Owns a native block built from a NativeObserver pointer. Dispose, or the finalizer when Dispose
 * was never called, releases it through Module1.ReleaseBlock with reset as callback; reset passes
 * the block to NativeModule.DeleteObserver.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NativeInterop;

public sealed partial class ViewModelObserverHandle : IDisposable
{
	private unsafe ViewModelObserverBlock* pPtr;

	public unsafe void reset()
	{
		NativeModule.DeleteObserver(pPtr);
		GC.KeepAlive(this);
	}

	~ViewModelObserverHandle()
	{
		Dispose(false);
	}

	[HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DestroyNative();
		}
		else
		{
			FinalizeNative();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		// Stops the finalizer from releasing the block a second time.
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe ViewModelObserverHandle(NativeInterop.NativeObserver* p)
	{
		pPtr = Module1.NewBlock<ViewModelObserverBlock>(p);
	}

	private unsafe void DestroyNative()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeNative()
	{
		DestroyNative();
	}
}
