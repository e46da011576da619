// Stand-in for the C++ standard library's strings: std::wstring (2-byte characters) and
// std::string (1-byte) keep their characters in the object's own 16 bytes while they fit
// (capacity below 8 or 16 characters), else in a heap block whose pointer is at 0; the length is
// at 16, the capacity at 20, and a zeroed object is an empty string.
using System;

internal partial class Module1
{
	/// <summary>Sets the length, taking a larger block where the capacity is short, and returns the characters, terminated.</summary>
	private unsafe static byte* SetLength(void* s, uint length, int unit)
	{
		byte* data = Module1.Data(s, unit);
		if (length > *(uint*)((long)s + 20L))
		{
			if (data != s)
			{
				Module1.delete(data);
			}
			uint capacity = Math.Max(length, (uint)(16 / unit));
			data = (byte*)Module1.@new((uint)((capacity + 1U) * unit));
			*(long*)s = (long)data;
			*(uint*)((long)s + 20L) = capacity;
		}
		*(uint*)((long)s + 16L) = length;
		data[length * unit] = 0;
		data[length * unit + unit - 1] = 0;
		return data;
	}

	private unsafe static byte* Data(void* s, int unit)
	{
		return (16 / unit <= *(uint*)((long)s + 20L)) ? *(byte**)s : (byte*)s;
	}

	/// <summary>Takes the characters up to the terminating NUL.</summary>
	internal unsafe static void Assign(std.wstring* s, char* text)
	{
		uint length = 0U;
		while (text[length] != '\0')
		{
			length += 1U;
		}
		Buffer.MemoryCopy(text, Module1.SetLength(s, length, 2), length * 2U, length * 2U);
	}

	internal unsafe static void Assign(std.wstring* s, std.wstring* from)
	{
		Module1.Assign(s, (char*)Module1.Data(from, 2));
	}

	internal unsafe static string _US(std.wstring* s)
	{
		return new string((char*)Module1.Data(s, 2), 0, *(int*)((long)s + 16L));
	}

	internal unsafe static void Destroy(std.wstring* s)
	{
		if (8U <= *(uint*)((long)s + 20L))
		{
			Module1.delete(*(void**)s);
		}
		*(long*)s = 0L;
		*(int*)((long)s + 16L) = 0;
		*(int*)((long)s + 20L) = 0;
	}

	internal unsafe static void InitString(std.@string* s)
	{
		*(byte*)s = 0;
		*(int*)((long)s + 16L) = 0;
		*(int*)((long)s + 20L) = 15;
	}

	internal unsafe static void Assign(std.@string* s, std.@string* from)
	{
		uint length = *(uint*)((long)from + 16L);
		Buffer.MemoryCopy(Module1.Data(from, 1), Module1.SetLength(s, length, 1), length, length);
	}

	/// <summary>The index of the first ch at or after pos, or uint.MaxValue.</summary>
	internal unsafe static uint FindChar(std.@string* s, sbyte ch, uint pos)
	{
		sbyte* data = (sbyte*)Module1.Data(s, 1);
		for (uint i = pos; i < *(uint*)((long)s + 16L); i++)
		{
			if (data[i] == ch)
			{
				return i;
			}
		}
		return uint.MaxValue;
	}

	/// <summary>Removes count characters from pos on, fewer where the string ends first.</summary>
	internal unsafe static void Erase(std.@string* s, uint pos, uint count)
	{
		uint length = *(uint*)((long)s + 16L);
		count = Math.Min(count, length - pos);
		byte* data = Module1.Data(s, 1);
		Buffer.MemoryCopy(data + pos + count, data + pos, length - pos, length - pos - count + 1);
		*(uint*)((long)s + 16L) = length - count;
	}
}
