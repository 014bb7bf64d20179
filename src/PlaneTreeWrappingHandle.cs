/*
 * Owns one 16-byte PlaneTreeWrappingBlock built by Module1.NewBlock around a
 * NativeGroupTreeItemBuffer pointer, and GetWrapped returns that pointer by reading the block's
 * first word. Both Dispose paths end in DestroyHandle, which passes the field by reference to
 * Module1.ReleaseBlock together with reset, whose routine is Module1.ResetWrappingBlock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class PlaneTreeWrappingHandle : IDisposable
{
	/// <summary>
	/// The native block's first field holds the NativeGroupTreeItemBuffer pointer.
	/// </summary>
	private unsafe NativeInterop.PlaneTreeWrappingBlock* pPtr;

	public unsafe PlaneTreeWrappingHandle(NativeInterop.NativeGroupTreeItemBuffer* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.PlaneTreeWrappingBlock>(p);
	}

	public unsafe NativeInterop.NativeGroupTreeItemBuffer* GetWrapped()
	{
		NativeInterop.NativeGroupTreeItemBuffer* result = *(NativeInterop.NativeGroupTreeItemBuffer**)pPtr;
		// Keeps the handle reachable until the pointer has been read, so the block cannot be
		// released by finalization in the middle of the read.
		GC.KeepAlive(this);
		return result;
	}

	public unsafe void reset()
	{
		Module1.ResetWrappingBlock(pPtr);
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
