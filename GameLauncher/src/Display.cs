using System;
using System.Collections.Generic;
using System.IO;

internal partial class Module1
{
	// The offsets of CX3Data's strings and values that its accessors read; the data file names
	// each by its accessor (String8, Value120, Target for the string at 124).
	private static readonly int[] StringOffsets = { 8, 36, 124, 248, 280, 412, 440, 1312, 1340, 1368 };

	private static readonly int[] ValueOffsets = { 120, 236, 240, 244, 308, 312, 320, 372, 376, 388, 392, 396, 400 };

	/// <summary>
	/// Creates the CEzLcd (opening the device), its first page with four lines and a progress
	/// bar, and the CX3Data. Lines: 12 (scrolling), 16, 20, 24; bar 28; custom screens 32;
	/// the data file's time 36.
	/// </summary>
	internal unsafe static void Initialize(CLCDDisplay* c)
	{
		CEzLcd* ez = (CEzLcd*)Module1.@new(772U);
		Module1.Initialize(ez);
		*(int*)((long)c + 4L) = (int)ez;
		*(int*)((long)c + 228L) = (int)Module1.@new(1408U);
		Module1.AddNumberOfPages(ez, 1);
		for (int i = 0; i < 4; i++)
		{
			void* text = Module1.AddText(ez, (i == 0) ? LGObjectType.LG_SCROLLING_TEXT : LGObjectType.LG_STATIC_TEXT, LGTextSize.LG_SMALL, 0, 160, 1);
			Module1.SetOrigin(ez, text, 0, i * 11);
			*(int*)((long)c + 12L + i * 4) = (int)text;
		}
		void* bar = Module1.AddProgressBar(ez, LGProgressBarType.LG_FILLED);
		Module1.SetOrigin(ez, bar, 0, 36);
		Module1.SetProgressBarSize(ez, bar, 160, 6);
		*(int*)((long)c + 28L) = (int)bar;
	}

	internal unsafe static void Shutdown(CLCDDisplay* c)
	{
		CLCDOutput* output = (CLCDOutput*)((long)(*(int*)((long)c + 4L)) + 532L);
		Module1.OnClosingDevice(output, 0);
		Module1.OnDisconnecting(output, 0);
	}

	/// <summary>
	/// Reads the soft buttons, handles them, keeps their states as the previous ones, re-reads the
	/// data file where it changed, fills and shows the page for the mode and sends it to the device.
	/// </summary>
	internal unsafe static void Update(CLCDDisplay* c, string file)
	{
		CEzLcd* ez = (CEzLcd*)(uint)(*(int*)((long)c + 4L));
		uint buttons = 0U;
		Module1.lgLcdReadSoftButtons(*(int*)((long)ez + 660L), &buttons);
		for (int b = 1; b <= 8; b <<= 1)
		{
			if ((buttons & b) != 0U)
			{
				Module1.OnButtonDown(ez, b);
			}
			else
			{
				Module1.OnButtonUp(ez, b);
			}
		}
		Module1.HandleButtons(c);
		for (int i = 0; i < 16; i += 4)
		{
			*(int*)((long)ez + 756L + i) = *(int*)((long)ez + 740L + i);
		}
		Module1.Load(c, file);
		if (*(int*)((long)c + 208L) >= Module1.GetPageCount(ez))
		{
			*(int*)((long)c + 208L) = 0;
		}
		Module1.ShowPage(ez, 0);
		string[] lines = Module1.GetLines(c);
		for (int j = 0; j < 4; j++)
		{
			fixed (char* text = lines[j])
			{
				Module1.SetText(ez, (void*)(uint)(*(int*)((long)c + 12L + j * 4)), text);
			}
		}
		CX3Data* d = (CX3Data*)(uint)(*(int*)((long)c + 228L));
		int mode = *(int*)((long)c + 204L);
		Module1.SetVisible(ez, (void*)(uint)(*(int*)((long)c + 28L)), (mode == 0 || mode == 4) ? 1 : 0);
		Module1.SetProgressBarPosition(ez, (void*)(uint)(*(int*)((long)c + 28L)), (float)Module1.GetValue120(d));
		for (CLcdCustomScreen* s = (CLcdCustomScreen*)(uint)(*(int*)((long)c + 32L)); s != null; s = (CLcdCustomScreen*)(uint)(*(int*)s))
		{
			Module1.Update(s);
		}
		Module1.ShowPage(ez, (mode == 4) ? (*(int*)((long)c + 208L)) : 0);
		Module1.Update(ez);
	}

	/// <summary>
	/// The four lines of the first page for the mode; mode 4 shows it as mode 0 does.
	/// </summary>
	private unsafe static string[] GetLines(CLCDDisplay* c)
	{
		CX3Data* d = (CX3Data*)(uint)(*(int*)((long)c + 228L));
		string[] lines = new string[4];
		switch (*(int*)((long)c + 204L))
		{
		case 1:
			lines[0] = Module1.HasValue144(d) ? Module1._US((Utils.WString*)Module1.GetTarget(d)) : Module1._US(Module1.GetString8(d));
			lines[1] = Module1.GetValue236(d) + " " + Module1.GetValue240(d) + " " + Module1.GetValue244(d);
			lines[2] = Module1._US(Module1.GetString248(d));
			lines[3] = Module1._US(Module1.GetString280(d));
			break;
		case 2:
			lines[0] = Module1._US(Module1.GetString412(d)) + " " + Module1._US(Module1.GetString440(d));
			lines[1] = Module1.GetValue308(d) + " " + Module1.GetValue312(d) + " " + Module1.GetValue320(d);
			lines[2] = Module1.GetValue372(d) + " " + Module1.GetValue376(d) + " " + Module1.GetValue388(d);
			lines[3] = string.Join(" ", Module1.GetStrings(Module1.GetList1404(d), 0U, 1000U));
			break;
		case 3:
			lines[0] = Module1.GetValue392(d) + " " + Module1.GetValue396(d) + " " + Module1.GetValue400(d);
			lines[1] = Module1._US(Module1.GetString1312(d));
			lines[2] = Module1._US(Module1.GetString1340(d));
			lines[3] = Module1._US(Module1.GetString1368(d));
			break;
		case 5:
			Module1.GetStrings(Module1.GetList1400(d), (uint)(*(int*)((long)c + 208L) * 4), 4U).CopyTo(lines, 0);
			break;
		case 6:
			for (int i = 0; i < 12; i++)
			{
				lines[0] += Module1._US((Utils.WString*)Module1.GetRaceRep(d, i)) + " ";
				lines[1 + i / 4] += Module1.GetClassValue(d, i) + " ";
			}
			break;
		default:
			lines[0] = Module1._US((Utils.WString*)Module1.GetShip(d));
			lines[1] = Module1._US(Module1.GetString36(d));
			lines[2] = Module1.GetValue120(d) + (Module1.GetFlag4(d) ? " *" : "");
			break;
		}
		return Array.ConvertAll(lines, line => line ?? "");
	}

	private unsafe static string[] GetStrings(Utils.WStringList* list, uint first, uint count)
	{
		List<string> strings = new List<string>();
		for (uint i = first; i < first + count && i < Module1.Count(list); i++)
		{
			strings.Add(Module1._US((Utils.WString*)((long)Module1.GetNode(list, i) + 28L)));
		}
		return strings.ToArray();
	}
}
