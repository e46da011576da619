internal partial class Module1
{
	/// <summary>
	/// Copies only the std.wstring at offset 4 of each WString and leaves the first 4 bytes as they
	/// are.
	/// </summary>
	internal unsafe static void Assign(Utils.WString* c, Utils.WString* str)
	{
		Module1.Assign((std.wstring*)((long)c + 4L), (std.wstring*)((long)str + 4L));
	}

	internal unsafe static void Destroy(Utils.WString* c)
	{
		Module1.Destroy((std.wstring*)((long)c + 4L));
	}

	internal unsafe static uint Count(Utils.WStringList* c)
	{
		uint count = 0U;
		// Follows each node's next pointer at offset 0, starting from the list's first-node field,
		// so an empty list counts 0.
		for (int* node = (int*)(uint)(*(int*)c); node != null; node = (int*)(uint)(*node))
		{
			count += 1U;
		}
		return count;
	}

	internal unsafe static Utils.WStringNode* GetNode(Utils.WStringList* c, uint pos)
	{
		// The list header is treated as a node whose next field is the first node, so pos 0 takes
		// one step and returns the first node.
		int* node = (int*)c;
		for (uint i = 0U; i <= pos; i++)
		{
			node = (int*)(uint)(*node);
		}
		return (Utils.WStringNode*)node;
	}

	/// <summary>
	/// Appends a node holding the text; its string.
	/// </summary>
	internal unsafe static Utils.WString* Add(Utils.WStringList* c, char* text)
	{
		// Starting at the header means the new node is linked through the same slot whether or not
		// the list is empty.
		int* last = (int*)c;
		while (*last != 0)
		{
			last = (int*)(uint)(*last);
		}
		Utils.WStringNode* node = (Utils.WStringNode*)Module1.@new(56U);
		Module1.Assign((std.wstring*)((long)node + 32L), text);
		*last = (int)node;
		// The node's WString starts at 28, so its std.wstring at +4 is the one just assigned at
		// 32.
		return (Utils.WString*)((long)node + 28L);
	}

	internal unsafe static void Clear(Utils.WStringList* c)
	{
		int* node = (int*)(uint)(*(int*)c);
		while (node != null)
		{
			// The next pointer is read first because delete writes the free-list link over the
			// node's first 8 bytes.
			int* next = (int*)(uint)(*node);
			Module1.Destroy((Utils.WString*)((long)node + 28L));
			Module1.delete((void*)node, 56U);
			node = next;
		}
		*(int*)c = 0;
	}
}
