internal partial class Module1
{
	/// <summary>
	/// Initializes the output, which connects to and opens the LCD device.
	/// </summary>
	internal unsafe static int Initialize(CEzLcd* c)
	{
		return Module1.Initialize((CLCDOutput*)((long)c + 532L));
	}

	internal unsafe static CEzLcdPage* GetPage(CEzLcd* c, int iPageNumber)
	{
		return (CEzLcdPage*)(uint)((int*)(uint)(*(int*)((long)c + 712L)))[iPageNumber];
	}

	/// <summary>
	/// Adds a page of the LCD's size, kept in the array at 712; it becomes the current page.
	/// </summary>
	internal unsafe static void AddNewPage(CEzLcd* c)
	{
		CEzLcdPage* page = (CEzLcdPage*)Module1.@new(152U);
		Module1.Initialize((CLCDManager*)page);
		Module1.InitPage(page, 160, 43);
		Module1.Append((int*)((long)c + 712L), (int*)((long)c + 724L), page);
		*(int*)((long)c + 708L) = (int)page;
	}

	/// <summary>
	/// Removes the page and its objects. Where it was the current page, the first page is current,
	/// and the output no longer shows it.
	/// </summary>
	internal unsafe static void RemovePage(CEzLcd* c, int iPageNumber)
	{
		int count = *(int*)((long)c + 724L);
		if (iPageNumber < 0 || iPageNumber >= count)
		{
			return;
		}
		CEzLcdPage* page = Module1.GetPage(c, iPageNumber);
		for (int i = 0; i < *(int*)((long)page + 56L); i++)
		{
			Module1.Destroy(Module1.GetObject((CLCDCollection*)page, i));
		}
		Module1.delete((void*)(uint)(*(int*)((long)page + 52L)));
		Module1.Shutdown((CLCDManager*)page);
		int* pages = (int*)(uint)(*(int*)((long)c + 712L));
		for (int j = iPageNumber; j < count - 1; j++)
		{
			pages[j] = pages[j + 1];
		}
		*(int*)((long)c + 724L) = count - 1;
		if (*(int*)((long)c + 708L) == (int)page)
		{
			*(int*)((long)c + 708L) = (count > 1) ? pages[0] : 0;
		}
		if (*(int*)((long)c + 532L + 108L) == (int)page)
		{
			Module1.UnlockScreen((CLCDOutput*)((long)c + 532L));
		}
		Module1.delete((void*)page, 152U);
	}

	/// <summary>
	/// Makes the page current and the screen that the output shows.
	/// </summary>
	internal unsafe static void ShowPage(CEzLcd* c, int iPageNumber)
	{
		CEzLcdPage* page = Module1.GetPage(c, iPageNumber);
		*(int*)((long)c + 708L) = (int)page;
		Module1.ActivateScreen((CLCDOutput*)((long)c + 532L), (CLCDManager*)page);
	}

	/// <summary>
	/// Updates and draws the current page, and sends it to the device.
	/// </summary>
	internal unsafe static void Update(CEzLcd* c)
	{
		CLCDManager* screen = (CLCDManager*)(uint)(*(int*)((long)c + 708L));
		CLCDGfx* gfx = (CLCDGfx*)((long)screen + 60L);
		Module1.OnUpdate(screen, Module1.GetTickCount());
		Module1.BeginDraw(gfx);
		Module1.PatBlt(Module1.GetHdc(gfx), 0, 0, 160, 43, 66U);
		Module1.OnDraw((CLCDCollection*)screen, gfx);
		Module1.EndDraw(gfx);
		CLCDOutput* output = (CLCDOutput*)((long)c + 532L);
		if (Module1.IsOpened(output) != 0)
		{
			Module1.lgLcdUpdateBitmap(*(int*)((long)output + 128L), (lgLcdBitmapHeader*)Module1.GetLCDScreen(output), Module1.GetScreenPriority(output));
		}
	}

	internal unsafe static CLCDBase* GetPageObject(CEzLcdPage* c, void* hHandle)
	{
		for (int i = 0; i < *(int*)((long)c + 56L); i++)
		{
			CLCDBase* o = Module1.GetObject((CLCDCollection*)c, i);
			if (o == hHandle)
			{
				return o;
			}
		}
		return null;
	}

	/// <summary>
	/// Gives the object its type and size, shows it and adds it to the page; its handle is the object.
	/// </summary>
	private unsafe static void* AddObject(CEzLcdPage* c, CLCDBase* o, LGObjectType type, int iWidth, int iHeight)
	{
		Module1.SetObjectType(o, type);
		*(int*)((long)o + 4L) = iWidth;
		*(int*)((long)o + 8L) = iHeight;
		Module1.Show(o, 1);
		Module1.Append((int*)((long)c + 52L), (int*)((long)c + 56L), o);
		return o;
	}

	/// <summary>
	/// Scrolling text is a CLCDStreamingText, any other a CLCDText; small, medium and big text are
	/// 7, 8 and 12 points, and the height holds the number of lines.
	/// </summary>
	internal unsafe static void* AddText(CEzLcdPage* c, LGObjectType type, LGTextSize size, int iAlignment, int iMaxLengthPixels, int iNumberOfLines)
	{
		int pointSize = (size == LGTextSize.LG_BIG) ? 12 : ((size == LGTextSize.LG_MEDIUM) ? 8 : 7);
		int iHeight = iNumberOfLines * (pointSize * 4 / 3 + 1);
		if (type == LGObjectType.LG_SCROLLING_TEXT)
		{
			CLCDStreamingText* streamingText = (CLCDStreamingText*)Module1.@new(152U);
			Module1.Initialize(streamingText);
			Module1.SetFontPointSize(streamingText, pointSize);
			Module1.SetAlignment(streamingText, iAlignment);
			return Module1.AddObject(c, (CLCDBase*)streamingText, type, iMaxLengthPixels, iHeight);
		}
		CLCDText* text = (CLCDText*)Module1.@new(136U);
		Module1.Initialize(text);
		Module1.SetFontPointSize(text, pointSize);
		Module1.SetAlignment(text, iAlignment);
		Module1.SetWordWrap(text, (iNumberOfLines > 1) ? 1 : 0);
		return Module1.AddObject(c, (CLCDBase*)text, LGObjectType.LG_STATIC_TEXT, iMaxLengthPixels, iHeight);
	}

	internal unsafe static int SetText(CEzLcdPage* c, void* hHandle, char* pText)
	{
		std.wstring text = default(std.wstring);
		Module1.Assign(&text, pText);
		int result = Module1.SetText(c, hHandle, &text);
		Module1.Destroy(&text);
		return result;
	}

	/// <summary>
	/// A streaming text starts again only when its text changes. An unknown handle changes nothing.
	/// </summary>
	internal unsafe static int SetText(CEzLcdPage* c, void* hHandle, std.wstring* pText)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null && Module1.GetObjectType(o) == LGObjectType.LG_SCROLLING_TEXT)
		{
			if (Module1._US((std.wstring*)((long)o + 92L)) != Module1._US(pText))
			{
				Module1.Assign((std.wstring*)((long)o + 92L), pText);
				Module1.ResetUpdate((CLCDStreamingText*)o);
			}
		}
		else if (o != null)
		{
			Module1.SetText((CLCDText*)o, pText);
		}
		return 0;
	}

	internal unsafe static int SetTextScrollingSpeed(CEzLcdPage* c, void* hHandle, uint speed)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null && Module1.GetObjectType(o) == LGObjectType.LG_SCROLLING_TEXT)
		{
			Module1.SetSpeed((CLCDStreamingText*)o, speed);
		}
		return 0;
	}

	internal unsafe static void* AddIcon(CEzLcdPage* c, HICON__* hIcon, int iSizeX, int iSizeY)
	{
		CLCDIcon* icon = (CLCDIcon*)Module1.@new(64U);
		Module1.SetIcon(icon, hIcon, iSizeX, iSizeY);
		return Module1.AddObject(c, (CLCDBase*)icon, LGObjectType.LG_ICON, iSizeX, iSizeY);
	}

	/// <summary>
	/// A bar of the page's width, 5 pixels high, over the range 0 to 100.
	/// </summary>
	internal unsafe static void* AddProgressBar(CEzLcdPage* c, LGProgressBarType type)
	{
		CLCDProgressBar* bar = (CLCDProgressBar*)Module1.@new(76U);
		Module1.Initialize(bar);
		Module1.SetRange(bar, 0, 100);
		Module1.SetProgressStyle(bar, (CLCDProgressBar.ePROGRESS_STYLE)type);
		return Module1.AddObject(c, (CLCDBase*)bar, LGObjectType.LG_PROGRESS_BAR, *(int*)((long)c + 112L), 5);
	}

	internal unsafe static int SetProgressBarPosition(CEzLcdPage* c, void* hHandle, float fPercentage)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null && Module1.GetObjectType(o) == LGObjectType.LG_PROGRESS_BAR)
		{
			Module1.SetPos((CLCDProgressBar*)o, fPercentage);
		}
		return 0;
	}

	internal unsafe static int SetProgressBarSize(CEzLcdPage* c, void* hHandle, int iWidth, int iHeight)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null)
		{
			*(int*)((long)o + 4L) = iWidth;
			*(int*)((long)o + 8L) = iHeight;
		}
		return 0;
	}

	/// <summary>
	/// A bitmap of the page's size, copied as it is (SRCCOPY).
	/// </summary>
	internal unsafe static void* AddBitmap(CEzLcdPage* c)
	{
		CLCDBitmap* bitmap = (CLCDBitmap*)Module1.@new(60U);
		Module1.SetROP(bitmap, 13369376U);
		return Module1.AddObject(c, (CLCDBase*)bitmap, LGObjectType.LG_BITMAP, *(int*)((long)c + 112L), *(int*)((long)c + 116L));
	}

	internal unsafe static int SetOrigin(CEzLcdPage* c, void* hHandle, int iOriginX, int iOriginY)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null)
		{
			*(int*)((long)o + 12L) = iOriginX;
			*(int*)((long)o + 16L) = iOriginY;
		}
		return 0;
	}

	internal unsafe static int SetVisible(CEzLcdPage* c, void* hHandle, int bVisible)
	{
		CLCDBase* o = Module1.GetPageObject(c, hHandle);
		if (o != null && Module1.GetObjectType(o) == LGObjectType.LG_SCROLLING_TEXT)
		{
			Module1.Show((CLCDStreamingText*)o, bVisible);
		}
		else if (o != null)
		{
			Module1.Show(o, bVisible);
		}
		return 0;
	}
}
