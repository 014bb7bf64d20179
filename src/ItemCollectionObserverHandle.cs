/*
 * Keeps a native collection observer pointer in a 16-byte block and hands it out through get or
 * op_MemberSelection. Dispose passes the block to Module1.ReleaseBlock, which runs reset to detach
 * and free the observer, frees the block, and nulls pPtr. The getters must be read before Dispose
 * to return the observer; after it they return null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class ItemCollectionObserverHandle : IDisposable
{
	/// <summary>
	/// The native block's first field holds the native collection observer pointer.
	/// </summary>
	private unsafe NativeInterop.ItemCollectionObserverBlock* pPtr;

	public unsafe ItemCollectionObserverHandle(NativeInterop.NativeObserver* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.ItemCollectionObserverBlock>(p);
	}

	public unsafe NativeInterop.NativeObserver* get()
	{
		// Module1.Held returns null for a null block, so after Dispose this gives null instead of
		// reading freed memory.
		NativeInterop.NativeObserver* result = (NativeInterop.NativeObserver*)Module1.Held(pPtr);
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe NativeInterop.NativeObserver* op_MemberSelection()
	{
		return get();
	}

	public unsafe void reset()
	{
		// Detaches the observer from its host model, frees it and clears the block's word. A
		// repeated call finds null and does nothing.
		Module1.ResetObserverBlock(pPtr);
		GC.KeepAlive(this);
	}

	[HandleProcessCorruptedStateExceptions]
	private void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DestroyHandle();
		}
		else
		{
			FinalizeHandle();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	private unsafe void DestroyHandle()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		DestroyHandle();
	}
}
