/*
 * Owns a native block built from an ISelectLevel pointer, created with Module1.NewBlock.
 * GetNativeSelectLevel and op_MemberSelection return the same pointer, read from the block's
 * start. Dispose and the finalizer both release the block through Module1.ReleaseBlock, which is
 * handed reset, the method that calls NativeModule.ResetSelectLevel.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cnc.Levels.Observable;
using NativeInterop;

public sealed partial class NativeSelectLevelHandle : IDisposable
{
	private unsafe NativeSelectLevelBlock* pPtr;

	public unsafe ISelectLevel* GetNativeSelectLevel()
	{
		ISelectLevel* result = *(ISelectLevel**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe ISelectLevel* op_MemberSelection()
	{
		ISelectLevel* result = *(ISelectLevel**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Drops the held select level; the handle stays alive for the whole call.
	/// </summary>
	public unsafe void reset()
	{
		NativeModule.ResetSelectLevel(pPtr);
		GC.KeepAlive(this);
	}

	~NativeSelectLevelHandle()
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

	public unsafe NativeSelectLevelHandle(ISelectLevel* p)
	{
		pPtr = Module1.NewBlock<NativeSelectLevelBlock>(p);
	}

	private unsafe void DestroyNative()
	{
		// pPtr goes by ref together with reset as the callback, unlike the level-tree-item handle,
		// which passes null.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeNative()
	{
		DestroyNative();
	}
}
