/*
 * Owns a native block that stores a level reference collection observer pointer. GetValue reads
 * the pointer straight out of the block. op_MemberSelection asks Module1.Held for it. reset
 * forwards to Module1.ResetCollectionObserver. The public Dispose, and the finalizer path through
 * Dispose(false), both end in DestroyPointer, which gives reset to Module1.ReleaseBlock.
 */
using ManagedUI.Interop;
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class LevelObserverHandle : IDisposable
{
	private unsafe LevelObserverBlock* pPtr;

	/// <summary>
	/// GetValue and op_MemberSelection return the same stored pointer; op_MemberSelection gives null for a released block.
	/// </summary>
	public unsafe LevelReferenceCollectionObserver* GetValue()
	{
		// The block's first slot holds the observer pointer, so pPtr must point to a live block
		// here.
		LevelReferenceCollectionObserver* result = *(LevelReferenceCollectionObserver**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe LevelReferenceCollectionObserver* op_MemberSelection()
	{
		LevelReferenceCollectionObserver* result = (LevelReferenceCollectionObserver*)Module1.Held(pPtr);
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
			// FinalizePointer only calls DestroyPointer, so the finalizer path releases the block
			// in the same way as an explicit Dispose.
			FinalizePointer();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	public unsafe LevelObserverHandle(LevelReferenceCollectionObserver* p)
	{
		pPtr = Module1.NewBlock<LevelObserverBlock>(p);
	}

	private unsafe void DestroyPointer()
	{
		// The ref argument lets ReleaseBlock write pPtr directly.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
