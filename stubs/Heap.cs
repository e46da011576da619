// Stand-in for the C runtime heap of the 32-bit build: new, delete, delete[] and realloc hand out
// zeroed blocks from one region that libc's mmap maps below 2 GiB, so that every address fits the
// 32-bit pointer fields. A block keeps its size in the 8 bytes before it; freed blocks are listed
// through their first 8 bytes and taken again, first fit.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	[DllImport("libc")]
	private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	private static long heapNext;

	private static long heapEnd;

	private static long heapFree;

	internal unsafe static void* @new(uint size)
	{
		if (heapEnd == 0L)
		{
			// Read and write, private, anonymous, in the first 2 GiB (MAP_32BIT).
			heapNext = (long)mmap((IntPtr)0x10000000, (UIntPtr)(64u << 20), 3, 0x62, -1, IntPtr.Zero);
			heapEnd = heapNext + (64L << 20);
		}
		size = (size + 7U) & ~7U;
		long previous = 0L;
		long block = heapFree;
		while (block != 0L && *(long*)(block - 8L) < size)
		{
			previous = block;
			block = *(long*)block;
		}
		if (block == 0L)
		{
			block = heapNext + 8L;
			*(long*)(block - 8L) = size;
			heapNext = block + size;
			if (heapNext > heapEnd)
			{
				throw new OutOfMemoryException();
			}
		}
		else if (previous == 0L)
		{
			heapFree = *(long*)block;
		}
		else
		{
			*(long*)previous = *(long*)block;
		}
		for (long p = block; p < block + *(long*)(block - 8L); p += 8L)
		{
			*(long*)p = 0L;
		}
		return (void*)block;
	}

	internal unsafe static void delete(void* p)
	{
		if (p != null)
		{
			*(long*)p = heapFree;
			heapFree = (long)p;
		}
	}

	internal unsafe static void delete(void* p, uint size)
	{
		Module1.delete(p);
	}

	internal unsafe static void DeleteArray(void* p)
	{
		Module1.delete(p);
	}

	internal unsafe static void* realloc(void* p, uint size)
	{
		if (p != null && *(long*)((long)p - 8L) >= size)
		{
			return p;
		}
		void* grown = Module1.@new(size);
		if (p != null)
		{
			Buffer.MemoryCopy(p, grown, size, *(long*)((long)p - 8L));
			Module1.delete(p);
		}
		return grown;
	}
}
