using NativeInterop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
	/// <summary>
	/// Size = 64 makes the struct 64 bytes long, although only the first 8 belong to the declared
	/// long field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	[UnsafeValueType]
	[NativeCppClass]
	public struct NativeEntityBuffer
	{
		private long m_Storage;

		public static unsafe void DestroyNativeBlock(NativeEntityBuffer* block)
		{
			// The block is reinterpreted as NativeEntityBufferData before destruction.
			Module1.DestroyEntityBuffer((NativeEntityBufferData*)block);
		}
	}
}

public sealed partial class EntityWrappingHandle : IDisposable
{
	private unsafe EntityWrappingBlock* pPtr;

	/// <summary>
	/// Allocates a 16-byte holder for buffer. If the build throws, the holder is freed; a null
	/// allocation leaves pPtr null.
	/// </summary>
	public unsafe EntityWrappingHandle(NativeEntityBuffer* buffer)
	{
		EntityWrappingBlock* block = (EntityWrappingBlock*)Module1.@new(16ul);
		bool constructed = false;
		EntityWrappingBlock* created;
		try
		{
			// If the allocation returned null, construction is skipped and the handle keeps a null
			// pointer.
			created = (block != null) ? Module1.ConstructWrapping(block, buffer) : null;
			constructed = true;
		}
		finally
		{
			// Only a throw from ConstructWrapping leaves constructed false; in that case the raw
			// allocation is freed here.
			if (!constructed)
			{
				Module1.delete(block, 16ul);
			}
		}
		pPtr = created;
	}

	public unsafe NativeEntityBuffer* GetValue()
	{
		NativeEntityBuffer* result = *(NativeEntityBuffer**)pPtr;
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
		// Dispose(true) and Dispose(false) both reach this call, with reset as the callback.
		Module1.ReleaseBlock(ref pPtr, reset);
	}

	private void FinalizePointer()
	{
		DestroyPointer();
	}
}
