/*
 * Builds and owns a 16-byte native wrapping around a level reference buffer. GetValue returns the
 * buffer pointer stored in it. reset passes the wrapping to Module1.ResetWrapping. DestroyPointer
 * gives reset to Module1.ReleaseBlock, and both Dispose(true) and Dispose(false) reach it.
 */
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class LevelWrappingHandle : IDisposable
{
	private unsafe LevelWrappingBlock* pPtr;

	/// <summary>
	/// Allocates a 16-byte holder for buffer. If the build throws, the holder is freed; a null
	/// allocation leaves pPtr null.
	/// </summary>
	public unsafe LevelWrappingHandle(NativeLevelReferenceBuffer* buffer)
	{
		LevelWrappingBlock* block = (LevelWrappingBlock*)Module1.@new(16ul);
		bool constructed = false;
		LevelWrappingBlock* created;
		try
		{
			// A null block skips ConstructWrapping, and constructed still becomes true, so delete
			// is not called on null.
			created = (block != null) ? Module1.ConstructWrapping(block, buffer) : null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete(block, 16ul);
			}
		}
		pPtr = created;
	}

	public unsafe NativeLevelReferenceBuffer* GetValue()
	{
		// Dereferences pPtr, so it needs a wrapping that was actually built; after a failed
		// allocation pPtr is null.
		NativeLevelReferenceBuffer* result = *(NativeLevelReferenceBuffer**)pPtr;
		GC.KeepAlive(this);
		return result;
	}

	public unsafe void reset()
	{
		Module1.ResetWrapping(pPtr);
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

	private unsafe void DestroyPointer()
	{
		// pPtr goes by reference, so ReleaseBlock can write the field.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
