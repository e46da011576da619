using System;

internal partial class Module1
{
	/// <summary>
	/// A memory DC holding a top-down 32-bit bitmap of the size, and the device bitmap that
	/// GetLcdBitmap fills from its bits.
	/// </summary>
	internal unsafe static int Initialize(CLCDGfx* c, int nWidth, int nHeight)
	{
		*(int*)((long)c + 4L) = nWidth;
		*(int*)((long)c + 8L) = nHeight;
		*(int*)((long)c + 12L) = (int)Module1.@new(6884U);
		tagBITMAPINFO* info = (tagBITMAPINFO*)Module1.@new(44U);
		*(int*)info = 40;
		*(int*)((long)info + 4L) = nWidth;
		*(int*)((long)info + 8L) = -nHeight;
		*(short*)((long)info + 12L) = 1;
		*(short*)((long)info + 14L) = 32;
		*(int*)((long)c + 16L) = (int)info;
		*(int*)((long)c + 20L) = (int)Module1.CreateCompatibleDC(null);
		void* bits;
		*(int*)((long)c + 24L) = (int)Module1.CreateDIBSection(Module1.GetHdc(c), info, 0U, &bits, null, 0U);
		*(int*)((long)c + 32L) = (int)bits;
		return 0;
	}

	/// <summary>
	/// The drawn bits as the device's 160x43 bitmap (format 1): a pixel that is not black is lit (128).
	/// </summary>
	internal unsafe static lgLcdBitmap160x43x1* GetLcdBitmap(CLCDGfx* c)
	{
		byte* lcd = (byte*)(uint)(*(int*)((long)c + 12L));
		uint* bits = (uint*)(uint)(*(int*)((long)c + 32L));
		*(int*)lcd = 1;
		for (int i = 0; i < 6880; i++)
		{
			lcd[4 + i] = (byte)(((bits[i] & 16777215U) != 0U) ? 128 : 0);
		}
		return (lgLcdBitmap160x43x1*)lcd;
	}

	internal unsafe static int Initialize(CLCDManager* c)
	{
		return Module1.Initialize((CLCDGfx*)((long)c + 60L), 160, 43);
	}

	/// <summary>
	/// Connects to the LCD driver and opens the device; a handle that fails stays -1.
	/// </summary>
	internal unsafe static int Initialize(CLCDOutput* c, int pConnectContext, int pOpenContext)
	{
		Module1.Initialize((CLCDManager*)c);
		*(int*)((long)c + 132L) = 128;
		*(int*)((long)c + 124L) = Module1.lgLcdConnect("GameLauncher");
		*(int*)((long)c + 128L) = Module1.lgLcdOpen(*(int*)((long)c + 124L), 0);
		return (Module1.IsOpened(c) != 0) ? 0 : -2147467259;
	}

	/// <summary>
	/// Appends an item to a grown array of 32-bit pointers, keeping the count.
	/// </summary>
	private unsafe static void Append(int* array, int* count, void* item)
	{
		int* items = (int*)Module1.realloc((void*)(uint)(*array), (uint)(*count + 1) * 4U);
		items[*count] = (int)item;
		*array = (int)items;
		*count += 1;
	}

	private unsafe static CLCDBase* GetObject(CLCDCollection* c, int i)
	{
		return (CLCDBase*)(uint)((int*)(uint)(*(int*)((long)c + 52L)))[i];
	}

	internal unsafe static void OnUpdate(CLCDCollection* c, uint dwTimestamp)
	{
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* o = Module1.GetObject(c, i);
			if (Module1.GetObjectType(o) == LGObjectType.LG_SCROLLING_TEXT)
			{
				Module1.OnUpdate((CLCDStreamingText*)o, dwTimestamp);
			}
		}
	}

	internal unsafe static void Show(CLCDCollection* c, int bShow)
	{
		Module1.Show((CLCDBase*)c, bShow);
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			Module1.Show(Module1.GetObject(c, i), bShow);
		}
	}

	/// <summary>
	/// Draws each visible object by its own class's OnDraw, moved to its origin and clipped to its size.
	/// </summary>
	internal unsafe static void OnDraw(CLCDCollection* c, CLCDGfx* rGfx)
	{
		HDC__* hdc = Module1.GetHdc(rGfx);
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* o = Module1.GetObject(c, i);
			if (Module1.IsVisible(o) != 0)
			{
				Module1.SaveDC(hdc);
				Module1.OffsetViewportOrgEx(hdc, *(int*)((long)o + 12L), *(int*)((long)o + 16L), null);
				Module1.IntersectClipRect(hdc, 0, 0, *(int*)((long)o + 4L), *(int*)((long)o + 8L));
				switch (Module1.GetObjectType(o))
				{
				case LGObjectType.LG_SCROLLING_TEXT:
					Module1.OnDraw((CLCDStreamingText*)o, rGfx);
					break;
				case LGObjectType.LG_STATIC_TEXT:
					Module1.OnDraw((CLCDText*)o, rGfx);
					break;
				case LGObjectType.LG_ICON:
					Module1.OnDraw((CLCDIcon*)o, rGfx);
					break;
				case LGObjectType.LG_PROGRESS_BAR:
					Module1.OnDraw((CLCDProgressBar*)o, rGfx);
					break;
				case LGObjectType.LG_BITMAP:
					Module1.OnDraw((CLCDBitmap*)o, rGfx);
					break;
				}
				Module1.RestoreDC(hdc, -1);
			}
		}
	}

	/// <summary>
	/// Releases what the object holds by its type, then the object.
	/// </summary>
	internal unsafe static void Destroy(CLCDBase* o)
	{
		switch (Module1.GetObjectType(o))
		{
		case LGObjectType.LG_SCROLLING_TEXT:
			Module1.RemoveAllText((CLCDStreamingText*)o);
			Module1.delete((void*)(uint)(*(int*)((long)o + 52L)));
			Module1.Destroy((std.wstring*)((long)o + 92L));
			Module1.DeleteObject((void*)(uint)(*(int*)((long)o + 140L)));
			break;
		case LGObjectType.LG_STATIC_TEXT:
			Module1.Destroy((std.wstring*)((long)o + 52L));
			Module1.DeleteObject((void*)(uint)(*(int*)((long)o + 76L)));
			break;
		case LGObjectType.LG_PROGRESS_BAR:
			Module1.DeleteObject((void*)(uint)(*(int*)((long)o + 72L)));
			break;
		}
		Module1.delete((void*)o);
	}

	internal unsafe static int Initialize(CLCDText* c)
	{
		*(int*)((long)c + 76L) = (int)Module1.GetStockObject(17);
		*(int*)((long)c + 92L) = 1;
		Module1.SetObjectType((CLCDBase*)c, LGObjectType.LG_STATIC_TEXT);
		return Module1.Initialize((CLCDBase*)c);
	}

	internal unsafe static void SetFontPointSize(CLCDText* c, int nPointSize)
	{
		tagLOGFONTW lf = default(tagLOGFONTW);
		*(int*)(&lf) = -nPointSize * 96 / 72;
		Module1.SetFont(c, &lf);
	}

	internal unsafe static void SetFontPointSize(CLCDStreamingText* c, int nPointSize)
	{
		tagLOGFONTW lf = default(tagLOGFONTW);
		*(int*)(&lf) = -nPointSize * 96 / 72;
		Module1.SetFont(c, &lf);
	}

	/// <summary>
	/// Draws the text inside its margins with its format flags.
	/// </summary>
	internal unsafe static void OnDraw(CLCDText* c, CLCDGfx* rGfx)
	{
		HDC__* hdc = Module1.GetHdc(rGfx);
		void* font = Module1.SelectObject(hdc, (void*)(uint)(*(int*)((long)c + 76L)));
		int* rect = stackalloc int[4];
		rect[0] = *(int*)((long)c + 104L);
		rect[2] = *(int*)((long)c + 4L) - *(int*)((long)c + 108L);
		rect[3] = *(int*)((long)c + 8L);
		Module1.DrawTextW(hdc, Module1.GetText(c), *(int*)((long)c + 84L), rect, (uint)(*(int*)((long)c + 88L)));
		Module1.SelectObject(hdc, font);
	}

	/// <summary>
	/// Draws the outline with the bar's pen, and the position scaled to the width with its brush:
	/// filled up to it, or a cursor at it.
	/// </summary>
	internal unsafe static void OnDraw(CLCDProgressBar* c, CLCDGfx* rGfx)
	{
		HDC__* hdc = Module1.GetHdc(rGfx);
		int width = *(int*)((long)c + 4L);
		int height = *(int*)((long)c + 8L);
		int pos = (int)Module1.Scalef(c, *(int*)((long)c + 52L), *(int*)((long)c + 56L), 0f, width, Module1.GetPos(c));
		void* pen = Module1.SelectObject(hdc, (void*)(uint)(*(int*)((long)c + 72L)));
		void* brush = Module1.SelectObject(hdc, (void*)(uint)(*(int*)((long)c + 68L)));
		Module1.MoveToEx(hdc, 0, 0, null);
		Module1.LineTo(hdc, width - 1, 0);
		Module1.LineTo(hdc, width - 1, height - 1);
		Module1.LineTo(hdc, 0, height - 1);
		Module1.LineTo(hdc, 0, 0);
		if (*(int*)((long)c + 64L) == 0)
		{
			Module1.PatBlt(hdc, 0, 0, pos, height, 15728673U);
		}
		else
		{
			Module1.PatBlt(hdc, pos - 1, 0, 2, height, 15728673U);
		}
		Module1.SelectObject(hdc, brush);
		Module1.SelectObject(hdc, pen);
	}

	/// <summary>
	/// Adds a text box holding the text, drawn with the streaming text's font.
	/// </summary>
	internal unsafe static void AddText(CLCDStreamingText* c, char* szText)
	{
		CLCDText* box = (CLCDText*)Module1.@new(136U);
		Module1.Initialize(box);
		*(int*)((long)box + 76L) = *(int*)((long)c + 140L);
		Module1.Assign((std.wstring*)((long)box + 52L), szText);
		*(int*)((long)box + 84L) = *(int*)((long)box + 68L);
		Module1.Show((CLCDBase*)box, 1);
		Module1.Append((int*)((long)c + 52L), (int*)((long)c + 56L), box);
		*(int*)((long)c + 84L) = 1;
	}

	/// <summary>
	/// Removes the text boxes; they share the streaming text's font, which stays.
	/// </summary>
	internal unsafe static void RemoveAllText(CLCDStreamingText* c)
	{
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* box = Module1.GetObject((CLCDCollection*)c, i);
			Module1.Destroy((std.wstring*)((long)box + 52L));
			Module1.delete((void*)box, 136U);
		}
		*(int*)((long)c + 56L) = 0;
	}

	/// <summary>
	/// Sizes each box to its text, one after another with a gap of 10 pixels. A single text wider
	/// than the streaming text gets a second box, so that it streams round; one that fits is
	/// placed by the alignment (1 centred, 2 right).
	/// </summary>
	internal unsafe static void RecalcTextBoxes(CLCDStreamingText* c, CLCDGfx* rGfx)
	{
		HDC__* hdc = Module1.GetHdc(rGfx);
		void* font = Module1.SelectObject(hdc, (void*)(uint)(*(int*)((long)c + 140L)));
		int width = *(int*)((long)c + 4L);
		int x = 0;
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* box = Module1.GetObject((CLCDCollection*)c, i);
			Module1.GetTextExtentPoint32W(hdc, Module1.GetText((CLCDText*)box), *(int*)((long)box + 84L), (tagSIZE*)((long)box + 4L));
			*(int*)((long)box + 8L) = *(int*)((long)c + 8L);
			*(int*)((long)box + 12L) = x;
			x += *(int*)((long)box + 4L) + 10;
			if (*(int*)((long)c + 56L) == 1)
			{
				if (x - 10 > width)
				{
					Module1.AddText(c, Module1.GetText((CLCDText*)box));
				}
				else
				{
					int alignment = *(int*)((long)c + 144L);
					*(int*)((long)box + 12L) = (alignment == 1) ? ((width + 10 - x) / 2) : ((alignment == 2) ? (width + 10 - x) : 0);
				}
			}
		}
		Module1.SelectObject(hdc, font);
	}

	/// <summary>
	/// Moves the text boxes by the offset; a box that has left on the left goes behind the last.
	/// </summary>
	internal unsafe static void ApplyOrigins(CLCDStreamingText* c, int nOffset)
	{
		int right = int.MinValue;
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* box = Module1.GetObject((CLCDCollection*)c, i);
			*(int*)((long)box + 12L) += nOffset;
			right = Math.Max(right, *(int*)((long)box + 12L) + *(int*)((long)box + 4L));
		}
		for (int j = 0; j < *(int*)((long)c + 56L); j++)
		{
			CLCDBase* box = Module1.GetObject((CLCDCollection*)c, j);
			if (*(int*)((long)box + 12L) + *(int*)((long)box + 4L) < 0)
			{
				*(int*)((long)box + 12L) = right + 10;
				right += 10 + *(int*)((long)box + 4L);
			}
		}
	}
}
