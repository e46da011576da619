using System;
using System.Collections.Generic;
using System.IO;

internal partial class Module1
{
	/// <summary>
	/// Reads the data file into the CX3Data where its time has changed: one "Key=value" line a
	/// value, keyed by the accessor (README). Screen lines define custom screens; a screen that the
	/// file no longer holds is reset and removed.
	/// </summary>
	internal unsafe static void Load(CLCDDisplay* c, string file)
	{
		long time = File.Exists(file) ? File.GetLastWriteTimeUtc(file).Ticks : 0L;
		if (time == *(long*)((long)c + 36L))
		{
			return;
		}
		string[] lines;
		try
		{
			lines = (time == 0L) ? new string[0] : File.ReadAllLines(file);
		}
		catch (IOException)
		{
			return;
		}
		*(long*)((long)c + 36L) = time;
		CX3Data* d = (CX3Data*)(uint)(*(int*)((long)c + 228L));
		Module1.Clear(d);
		CLcdCustomScreen* screen = null;
		bool fresh = false;
		HashSet<long> seen = new HashSet<long>();
		foreach (string line in lines)
		{
			int separator = line.IndexOf('=');
			string key = (separator < 0) ? "" : line.Substring(0, separator);
			string name = key.TrimEnd("0123456789".ToCharArray());
			int n = int.TryParse(key.Substring(name.Length), out int number) ? number : -1;
			string value = line.Substring(separator + 1);
			string[] parts = value.Split(new char[] { ',' }, (name == "Move") ? 6 : ((name == "Place") ? 4 : 2));
			int[] numbers = Array.ConvertAll(parts, part => int.TryParse(part, out int i) ? i : 0);
			fixed (char* text = value, last = parts[parts.Length - 1])
			{
				switch (name)
				{
				case "Flag":
					if (n == 4)
					{
						*(byte*)((long)d + 4L) = (byte)((value != "0") ? 1 : 0);
					}
					break;
				case "Value":
					if (Array.IndexOf(Module1.ValueOffsets, n) >= 0)
					{
						*(int*)((long)d + n) = numbers[0];
					}
					break;
				case "ClassValue":
					if (n >= 0 && n < 12)
					{
						*(int*)((long)d + 324L + n * 4) = numbers[0];
					}
					break;
				case "Target":
					n = 124;
					goto case "String";
				case "String":
					if (Array.IndexOf(Module1.StringOffsets, n) >= 0)
					{
						Module1.Assign((std.wstring*)((long)d + n + 4L), text);
					}
					break;
				case "RaceRep":
					if (n >= 0 && n < 12)
					{
						Module1.Assign((std.wstring*)((long)d + 500L + n * 68), text);
					}
					break;
				case "List":
					if (n == 1400 || n == 1404)
					{
						Module1.Add((Utils.WStringList*)((long)d + n), text);
					}
					break;
				case "Screen":
					screen = Module1.FindScreen(c, parts[0]);
					fresh = screen == null;
					if (fresh)
					{
						screen = Module1.NewScreen(c, parts[0], numbers[numbers.Length - 1]);
					}
					seen.Add((long)screen);
					break;
				case "Text":
					if (screen != null)
					{
						Utils.WString wstring = default(Utils.WString);
						Module1.Assign((std.wstring*)((long)(&wstring) + 4L), last);
						Module1.SetText(screen, &wstring, (uint)numbers[0]);
						Module1.Destroy(&wstring);
					}
					break;
				case "Place":
				case "Move":
					if (fresh && numbers[0] >= 0 && numbers[0] < 2)
					{
						Module1.AddScreenObject(screen, name == "Move", numbers, last);
					}
					break;
				}
			}
		}
		Module1.RemoveScreens(c, seen);
	}

	private unsafe static void Clear(CX3Data* c)
	{
		foreach (int offset in Module1.StringOffsets)
		{
			Module1.Destroy((Utils.WString*)((long)c + offset));
		}
		for (int i = 0; i < 12; i++)
		{
			Module1.Destroy((Utils.WString*)Module1.GetRaceRep(c, i));
		}
		Module1.Clear(Module1.GetList1400(c));
		Module1.Clear(Module1.GetList1404(c));
		for (int j = 0; j < 1408; j += 4)
		{
			*(int*)((long)c + j) = 0;
		}
	}

	private unsafe static CLcdCustomScreen* FindScreen(CLCDDisplay* c, string name)
	{
		CLcdCustomScreen* s = (CLcdCustomScreen*)(uint)(*(int*)((long)c + 32L));
		while (s != null && Module1._US((Utils.WString*)((long)Module1.GetNode((Utils.WStringList*)((long)s + 20L), 0U) + 28L)) != name)
		{
			s = (CLcdCustomScreen*)(uint)(*(int*)s);
		}
		return s;
	}

	/// <summary>
	/// A custom screen on two new pages, its name in list 20, the next screen at 0; the first page
	/// holds a line a position, its text in list 24 and its handle in the array at 12.
	/// </summary>
	private unsafe static CLcdCustomScreen* NewScreen(CLCDDisplay* c, string name, int texts)
	{
		CEzLcd* ez = (CEzLcd*)(uint)(*(int*)((long)c + 4L));
		CLcdCustomScreen* s = (CLcdCustomScreen*)Module1.@new(52U);
		*(int*)((long)s + 28L) = (int)ez;
		*(int*)((long)s + 32L) = Module1.AddNumberOfPages(ez, 2) - 2;
		CEzLcdPage* page = Module1.GetPage(ez, *(int*)((long)s + 32L));
		fixed (char* text = name, empty = "")
		{
			Module1.Add((Utils.WStringList*)((long)s + 20L), text);
			for (int i = 0; i < texts; i++)
			{
				Module1.Add((Utils.WStringList*)((long)s + 24L), empty);
				if (i == *(int*)((long)s + 8L))
				{
					Module1.ExpandArray(s);
				}
				void* handle = Module1.AddText(page, LGObjectType.LG_STATIC_TEXT, LGTextSize.LG_SMALL, 0, 160, 1);
				Module1.SetOrigin(page, handle, 0, i * 11);
				((int*)(uint)(*(int*)((long)s + 12L)))[i] = (int)handle;
			}
		}
		*(int*)s = *(int*)((long)c + 32L);
		*(int*)((long)c + 32L) = (int)s;
		return s;
	}

	/// <summary>
	/// A text on page (0 or 1) at x, y: placed (an SText holding it, list 44/48) or moving by dx,
	/// dy an update (an SMoveObject: x 8, y 12, dx 16, dy 20, page 24, handle 28; list 36/40).
	/// </summary>
	private unsafe static void AddScreenObject(CLcdCustomScreen* c, bool moving, int[] numbers, char* text)
	{
		CEzLcdPage* page = Module1.GetPage((CEzLcd*)(uint)(*(int*)((long)c + 28L)), *(int*)((long)c + 32L) + numbers[0]);
		void* handle = Module1.AddText(page, LGObjectType.LG_STATIC_TEXT, LGTextSize.LG_SMALL, 0, 160, 1);
		Module1.SetText(page, handle, text);
		Module1.SetOrigin(page, handle, numbers[1], numbers[2]);
		int* o = (int*)Module1.@new(36U);
		long list = moving ? 36L : 44L;
		if (moving)
		{
			for (int i = 1; i < 5; i++)
			{
				o[1 + i] = numbers[i];
			}
			o[6] = (int)page;
			o[7] = (int)handle;
		}
		else
		{
			Module1.Assign((std.wstring*)(o + 3), text);
		}
		*o = *(int*)((long)c + list);
		*(int*)((long)c + list) = (int)o;
		if (*(int*)((long)c + list + 4L) == 0)
		{
			*(int*)((long)c + list + 4L) = (int)o;
		}
	}

	/// <summary>
	/// Shows the texts by position, and moves each moving object on, round the page's edges.
	/// </summary>
	private unsafe static void Update(CLcdCustomScreen* c)
	{
		CEzLcdPage* page = Module1.GetPage((CEzLcd*)(uint)(*(int*)((long)c + 28L)), *(int*)((long)c + 32L));
		Utils.WStringList* texts = (Utils.WStringList*)((long)c + 24L);
		for (uint i = 0U; i < Module1.Count(texts); i++)
		{
			Module1.SetText(page, (void*)(uint)((int*)(uint)(*(int*)((long)c + 12L)))[i], (std.wstring*)((long)Module1.GetNode(texts, i) + 32L));
		}
		for (int* o = (int*)(uint)(*(int*)((long)c + 36L)); o != null; o = (int*)(uint)(*o))
		{
			o[2] = ((o[2] + o[4]) % 160 + 160) % 160;
			o[3] = ((o[3] + o[5]) % 43 + 43) % 43;
			Module1.SetOrigin((CEzLcdPage*)(uint)o[6], (void*)(uint)o[7], o[2], o[3]);
		}
	}

	/// <summary>
	/// Resets and frees each screen not seen; the pages of the screens after it move down two.
	/// </summary>
	private unsafe static void RemoveScreens(CLCDDisplay* c, HashSet<long> seen)
	{
		int* link = (int*)((long)c + 32L);
		while (*link != 0)
		{
			CLcdCustomScreen* s = (CLcdCustomScreen*)(uint)(*link);
			if (seen.Contains((long)s))
			{
				link = (int*)s;
				continue;
			}
			Module1.Reset(s);
			for (int* other = (int*)(uint)(*(int*)((long)c + 32L)); other != null; other = (int*)(uint)(*other))
			{
				if (other[8] > *(int*)((long)s + 32L))
				{
					other[8] -= 2;
				}
			}
			*link = *(int*)s;
			Module1.delete((void*)(uint)(*(int*)((long)s + 12L)));
			Module1.delete((void*)s, 52U);
		}
	}
}
