/*
 * Builds a 16-byte native wrapping around a group reference buffer and owns it. GetValue reads the
 * buffer pointer from the wrapping. reset forwards to Module1.ResetWrapping. Both dispose paths
 * release the wrapping through Module1.ReleaseBlock, with reset as the callback.
 */
using NativeInterop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public sealed partial class GroupWrappingHandle : IDisposable
{
	private unsafe GroupWrappingBlock* pPtr;

	public unsafe GroupWrappingHandle(NativeGroupReferenceBuffer* buffer)
	{
		// Raw memory comes first; ConstructWrapping then builds the wrapping inside it.
		GroupWrappingBlock* block = (GroupWrappingBlock*)Module1.@new(16ul);
		bool constructed = false;
		GroupWrappingBlock* created;
		try
		{
			created = (block != null) ? Module1.ConstructWrapping(block, buffer) : null;
			constructed = true;
		}
		finally
		{
			// constructed is still false only when ConstructWrapping threw, so the raw 16 bytes
			// are freed before the exception leaves the constructor.
			if (!constructed)
			{
				Module1.delete(block, 16ul);
			}
		}
		pPtr = created;
	}

	public unsafe NativeGroupReferenceBuffer* GetValue()
	{
		// When allocation failed, pPtr is null, and this dereference then has nothing to read.
		NativeGroupReferenceBuffer* result = *(NativeGroupReferenceBuffer**)pPtr;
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
			return;
		}
		FinalizePointer();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	private unsafe void DestroyPointer()
	{
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
