/*
 * Owns a native block that stores an entity collection observer pointer, created by
 * Module1.NewBlock and released by Module1.ReleaseBlock. GetValue reads the stored pointer
 * straight out of the block, while op_MemberSelection gets it through Module1.Held. reset passes
 * the block to Module1.ResetCollectionObserver. Dispose(true) and Dispose(false) both end in
 * DestroyPointer, which hands reset to ReleaseBlock.
 */
using ManagedUI.Interop;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class EntityCollectionObserverHandle : IDisposable
{
	private unsafe EntityCollectionObserverBlock* pPtr;

	public unsafe EntityCollectionObserver* GetValue()
	{
		// Reads the first pointer-sized slot of the block, so pPtr must point to a live block.
		EntityCollectionObserver* result = *(EntityCollectionObserver**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe EntityCollectionObserver* op_MemberSelection()
	{
		EntityCollectionObserver* result = (EntityCollectionObserver*)Module1.Held(pPtr);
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
		if (disposing)
		{
			DestroyPointer();
		}
		else
		{
			FinalizePointer();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe EntityCollectionObserverHandle(EntityCollectionObserver* p)
	{
		pPtr = Module1.NewBlock<EntityCollectionObserverBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// pPtr goes by reference, which lets ReleaseBlock write the field itself.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
