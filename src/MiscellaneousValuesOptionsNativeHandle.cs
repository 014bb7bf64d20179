/*
 * Keeps a host IMiscellaneousValuesOptions pointer in a 16-byte native block and hands it out
 * through GetNativeModel or op_MemberSelection. Dispose passes the block to Module1.ReleaseBlock,
 * which runs reset to drop the held pointer, frees the block, and nulls pPtr. The host's model
 * itself is never freed here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class MiscellaneousValuesOptionsNativeHandle : IDisposable
{
	/// <summary>
	/// The native block's first field holds the IMiscellaneousValuesOptions pointer.
	/// </summary>
	private unsafe NativeInterop.MiscellaneousValuesOptionsBlock* pPtr;

	public unsafe MiscellaneousValuesOptionsNativeHandle(IMiscellaneousValuesOptions* p)
	{
		pPtr = Module1.NewBlock<NativeInterop.MiscellaneousValuesOptionsBlock>(p);
	}

	public unsafe IMiscellaneousValuesOptions* GetNativeModel()
	{
		// Reads the block's first word with no null check. It is only valid before Dispose, which
		// frees the block and sets pPtr to null.
		IMiscellaneousValuesOptions* result = *(IMiscellaneousValuesOptions**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	[SpecialName]
	public unsafe IMiscellaneousValuesOptions* op_MemberSelection()
	{
		return GetNativeModel();
	}

	public unsafe void reset()
	{
		// Clears only the block's word, because the host owns the model. A second call writes null
		// again.
		Module1.ResetModelBlock(pPtr);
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
		// A repeated call finds pPtr null and does nothing.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizeHandle()
	{
		DestroyHandle();
	}
}
