/*
 * Provides the launcher's entry point along with a flat set of static helpers that read and write
 * native LCD, text, graphics and game-data structures through raw pointers at fixed byte offsets.
 * Apart from main, the helpers take the structure pointer as their first argument, and many
 * forward to each other: CEzLcd calls go to the current page stored in the CEzLcd, and the
 * graphics calls on CLCDManager go to an embedded CLCDGfx. Derived widgets chain to the CLCDBase
 * or CLCDText initializers. Timed widgets share one pattern: Initialize or ResetUpdate records a
 * start tick, OnUpdate stores the elapsed milliseconds, and OnDraw consumes them. main parses the
 * command line, shows the launcher form, and may then start the chosen program.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Reads the page count kept in the CEzLcd at offset 724; AddNumberOfPages returns the same
	/// field.
	/// </summary>
	internal unsafe static int GetPageCount(CEzLcd* c)
	{
		return *(int*)((long)c + 724L);
	}

	/// <summary>
	/// Calls AddNewPage once per requested page, then returns the updated count. Zero or a negative
	/// count adds nothing and returns the current count. For example, with 2 pages and
	/// iNumberOfPages 3 the loop runs three times, and if each call adds one page the result is 5.
	/// </summary>
	internal unsafe static int AddNumberOfPages(CEzLcd* c, int iNumberOfPages)
	{
		// The guard is needed because the do-while below would otherwise run once even for zero.
		if (0 < iNumberOfPages)
		{
			int remaining = iNumberOfPages;
			do
			{
				Module1.AddNewPage(c);
				remaining--;
			}
			while (remaining > 0);
		}
		return *(int*)((long)c + 724L);
	}

	/// <summary>
	/// The CEzLcd helpers from here through SetVisible share one pattern. Each reads the current
	/// page pointer from offset 708. When it is zero, creation calls return null and setters return
	/// a negative error code, and nothing is changed. Otherwise the call is forwarded to the page
	/// overload of the same name.
	/// </summary>
	internal unsafe static void* AddText(CEzLcd* c, LGObjectType type, LGTextSize size, int iAlignment, int iMaxLengthPixels, int iNumberOfLines)
	{
		// The pointer field is 32 bits wide, so it is read as an int and widened through uint
		// before it is cast back to a page pointer.
		uint page = (uint)(*(int*)((long)c + 708L));
		void* result;
		if (page == 0U)
		{
			result = null;
		}
		else
		{
			result = Module1.AddText((CEzLcdPage*)page, type, size, iAlignment, iMaxLengthPixels, iNumberOfLines);
		}
		return result;
	}

	internal unsafe static int SetText(CEzLcd* c, void* hHandle, char* pText)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			// A negative result signals failure to the caller when the current page field is zero.
			result = -2147467259;
		}
		else
		{
			result = Module1.SetText((CEzLcdPage*)page, hHandle, pText);
		}
		return result;
	}

	internal unsafe static int SetTextScrollingSpeed(CEzLcd* c, void* hHandle, uint speed)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetTextScrollingSpeed((CEzLcdPage*)page, hHandle, speed);
		}
		return result;
	}

	internal unsafe static int SetText(CEzLcd* c, void* hHandle, std.wstring* pText)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetText((CEzLcdPage*)page, hHandle, pText);
		}
		return result;
	}

	internal unsafe static void* AddIcon(CEzLcd* c, HICON__* hIcon, int iSizeX, int iSizeY)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		void* result;
		if (page == 0U)
		{
			result = null;
		}
		else
		{
			result = Module1.AddIcon((CEzLcdPage*)page, hIcon, iSizeX, iSizeY);
		}
		return result;
	}

	internal unsafe static void* AddProgressBar(CEzLcd* c, LGProgressBarType type)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		void* result;
		if (page == 0U)
		{
			result = null;
		}
		else
		{
			result = Module1.AddProgressBar((CEzLcdPage*)page, type);
		}
		return result;
	}

	internal unsafe static int SetProgressBarPosition(CEzLcd* c, void* hHandle, float fPercentage)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetProgressBarPosition((CEzLcdPage*)page, hHandle, fPercentage);
		}
		return result;
	}

	internal unsafe static int SetProgressBarSize(CEzLcd* c, void* hHandle, int iWidth, int iHeight)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetProgressBarSize((CEzLcdPage*)page, hHandle, iWidth, iHeight);
		}
		return result;
	}

	internal unsafe static void* AddBitmap(CEzLcd* c)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		void* result;
		if (page == 0U)
		{
			result = null;
		}
		else
		{
			result = Module1.AddBitmap((CEzLcdPage*)page);
		}
		return result;
	}

	internal unsafe static int SetBitmap(CEzLcd* c, void* hHandle, HBITMAP__* hBitmap)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetBitmap((CEzLcdPage*)page, hHandle, hBitmap);
		}
		return result;
	}

	internal unsafe static int SetOrigin(CEzLcd* c, void* hHandle, int iOriginX, int iOriginY)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetOrigin((CEzLcdPage*)page, hHandle, iOriginX, iOriginY);
		}
		return result;
	}

	internal unsafe static int SetVisible(CEzLcd* c, void* hHandle, int bVisible)
	{
		uint page = (uint)(*(int*)((long)c + 708L));
		int result;
		if (page == 0U)
		{
			result = -2147467259;
		}
		else
		{
			result = Module1.SetVisible((CEzLcdPage*)page, hHandle, bVisible);
		}
		return result;
	}

	/// <summary>
	/// Button states are 4-byte ints. The current states start at offset 740 and a saved copy at
	/// 756, so slot i is at 740 + 4i and 756 + 4i. A trigger is a press edge: the button is down
	/// now and up in the saved copy. For iButton 2 the reads are offsets 748 and 764.
	/// </summary>
	internal unsafe static int ButtonTriggered(CEzLcd* c, int iButton)
	{
		if (*(int*)(iButton * 4 + (long)c + 740L) != 0 && *(int*)(iButton * 4 + (long)c + 756L) == 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Mirror of ButtonTriggered: returns 1 only on the edge where the saved state was down and the
	/// current state is up.
	/// </summary>
	internal unsafe static int ButtonReleased(CEzLcd* c, int iButton)
	{
		if (*(int*)(iButton * 4 + (long)c + 740L) == 0 && *(int*)(iButton * 4 + (long)c + 756L) != 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns the raw current state for the slot, nonzero while the button is held; unlike the two
	/// edge tests it ignores the saved copy.
	/// </summary>
	internal unsafe static int ButtonIsPressed(CEzLcd* c, int iButton)
	{
		return *(int*)(iButton * 4 + (long)c + 740L);
	}

	/// <summary>
	/// Connection state comes from the CLCDOutput embedded at offset 532, which counts as open
	/// while its device handle is not -1.
	/// </summary>
	internal unsafe static int IsConnected(CEzLcd* c)
	{
		return Module1.IsOpened((CLCDOutput*)((long)c + 532L));
	}

	/// <summary>
	/// Always returns 0; the embedded output stores the flag and passes it to the device only when
	/// one is open.
	/// </summary>
	internal unsafe static int SetAsForeground(CEzLcd* c, int bSetAsForeground)
	{
		Module1.SetAsForeground((CLCDOutput*)((long)c + 532L), bSetAsForeground);
		return 0;
	}

	internal unsafe static int SetScreenPriority(CEzLcd* c, uint dwPriority)
	{
		Module1.SetScreenPriority((CLCDOutput*)((long)c + 532L), dwPriority);
		return 0;
	}

	/// <summary>
	/// iButton is a single-bit value (1, 2, 4 or 8) mapped to state slots 0 through 3, and
	/// subtracting 1 gives the case labels 0, 1, 3 and 7. Any other value, including combined bits
	/// such as 3, is ignored. For example, iButton 4 sets offset 748, which ButtonIsPressed reads
	/// as slot 2.
	/// </summary>
	internal unsafe static void OnButtonDown(CEzLcd* c, int iButton)
	{
		switch (iButton - 1)
		{
		case 0:
			*(int*)((long)c + 740L) = 1;
			break;
		case 1:
			*(int*)((long)c + 744L) = 1;
			break;
		case 3:
			*(int*)((long)c + 748L) = 1;
			break;
		case 7:
			*(int*)((long)c + 752L) = 1;
			break;
		}
	}

	/// <summary>
	/// Clears the same slot that OnButtonDown sets, using the same 1, 2, 4, 8 mapping, so a down
	/// followed by an up for one button restores the earlier state.
	/// </summary>
	internal unsafe static void OnButtonUp(CEzLcd* c, int iButton)
	{
		switch (iButton - 1)
		{
		case 0:
			*(int*)((long)c + 740L) = 0;
			break;
		case 1:
			*(int*)((long)c + 744L) = 0;
			break;
		case 3:
			*(int*)((long)c + 748L) = 0;
			break;
		case 7:
			*(int*)((long)c + 752L) = 0;
			break;
		}
	}

	/// <summary>
	/// Convenience form that creates a single-line text object by passing one line to the fuller
	/// overload.
	/// </summary>
	internal unsafe static void* AddText(CEzLcdPage* c, LGObjectType type, LGTextSize size, int iAlignment, int iMaxLengthPixels)
	{
		return Module1.AddText(c, type, size, iAlignment, iMaxLengthPixels, 1);
	}

	/// <summary>
	/// A null bitmap is refused with a negative code. When no object on the page matches the
	/// handle, the result is still 0.
	/// </summary>
	internal unsafe static int SetBitmap(CEzLcdPage* c, void* hHandle, HBITMAP__* hBitmap)
	{
		int result;
		if (hBitmap == null)
		{
			result = -2147467259;
		}
		else
		{
			CLCDBase* bitmap = Module1.GetPageObject(c, hHandle);
			if (bitmap != null)
			{
				Module1.SetBitmap((CLCDBitmap*)bitmap, hBitmap);
				result = 0;
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Copies the four current button states (offsets 120 to 132) into the saved copies (offsets
	/// 136 to 148), so the saved set holds the states as of this call.
	/// </summary>
	internal unsafe static void SaveButtonStates(CEzLcdPage* c)
	{
		*(int*)((long)c + 136L) = *(int*)((long)c + 120L);
		*(int*)((long)c + 140L) = *(int*)((long)c + 124L);
		*(int*)((long)c + 144L) = *(int*)((long)c + 128L);
		*(int*)((long)c + 148L) = *(int*)((long)c + 132L);
	}

	/// <summary>
	/// Stores the page size and clears both the current and the saved button states, so on a fresh
	/// page no button reads as pressed or as just changed.
	/// </summary>
	internal unsafe static void InitPage(CEzLcdPage* c, int iWidth, int iHeight)
	{
		*(int*)((long)c + 112L) = iWidth;
		*(int*)((long)c + 116L) = iHeight;
		*(int*)((long)c + 120L) = 0;
		*(int*)((long)c + 136L) = 0;
		*(int*)((long)c + 124L) = 0;
		*(int*)((long)c + 140L) = 0;
		*(int*)((long)c + 128L) = 0;
		*(int*)((long)c + 144L) = 0;
		*(int*)((long)c + 132L) = 0;
		*(int*)((long)c + 148L) = 0;
	}

	/// <summary>
	/// Sets a default frame interval of 250 ms, clears the elapsed time and records the start tick,
	/// then returns the result of the base initializer.
	/// </summary>
	internal unsafe static int Initialize(CLCDAnimatedBitmap* c)
	{
		*(int*)((long)c + 64L) = 250;
		*(int*)((long)c + 60L) = 0;
		*(int*)((long)c + 68L) = (int)Module1.GetTickCount();
		return Module1.Initialize((CLCDBase*)c);
	}

	/// <summary>
	/// Restarts the animation at frame 0 with a fresh start tick; the elapsed time is recomputed on
	/// the next OnUpdate.
	/// </summary>
	internal unsafe static void ResetUpdate(CLCDAnimatedBitmap* c)
	{
		*(int*)((long)c + 76L) = 0;
		*(int*)((long)c + 68L) = (int)Module1.GetTickCount();
	}

	/// <summary>
	/// Stores the milliseconds per frame that OnDraw uses as its divisor.
	/// </summary>
	internal unsafe static void SetAnimationRate(CLCDAnimatedBitmap* c, uint dwRate)
	{
		*(int*)((long)c + 64L) = (int)dwRate;
	}

	/// <summary>
	/// Elapsed time is the timestamp minus the start tick in 32-bit arithmetic, so a tick counter
	/// that wraps between the two readings still gives the right difference.
	/// </summary>
	internal unsafe static void OnUpdate(CLCDAnimatedBitmap* c, uint dwTimestamp)
	{
		*(int*)((long)c + 60L) = (int)dwTimestamp - *(int*)((long)c + 68L);
	}

	internal unsafe static void OnDraw(CLCDAnimatedBitmap* c, CLCDGfx* rGfx)
	{
		// Nothing is drawn while the frame count at offset 80 is zero.
		uint frameCount = (uint)(*(int*)((long)c + 80L));
		if (frameCount > 0U)
		{
			// Frames are laid out side by side in one strip. The source x is the frame width times
			// the current frame index, taken before the index is advanced below, so a newly
			// reached frame appears on the next draw.
			int sourceX = *(int*)((long)c + 72L) * *(int*)((long)c + 76L);
			uint elapsed = (uint)(*(int*)((long)c + 60L));
			uint rate = (uint)(*(int*)((long)c + 64L));
			// Whole frames passed since the last advance. For example, 600 ms elapsed at 250 ms
			// per frame gives 2 frames with 100 ms left over, and with 5 frames the index moves
			// from 4 to (2 + 4) % 5 = 1.
			uint frames = elapsed / rate;
			if (frames > 0U)
			{
				*(int*)((long)c + 76L) = (int)((frames + (uint)(*(int*)((long)c + 76L))) % frameCount);
				*(int*)((long)c + 60L) = (int)(elapsed % rate);
				*(int*)((long)c + 68L) = (int)Module1.GetTickCount();
			}
			if (*(int*)((long)c + 52L) != 0)
			{
				HDC__* hdc = Module1.CreateCompatibleDC(Module1.GetHdc(rGfx));
				// The animation bitmap is selected into a temporary compatible DC and copied to
				// the target DC using the stored size and raster operation. The original selection
				// is restored before the temporary DC is deleted.
				HBITMAP__* oldBitmap = (HBITMAP__*)Module1.SelectObject(hdc, (void*)(*(int*)((long)c + 52L)));
				Module1.BitBlt(Module1.GetHdc(rGfx), 0, 0, *(int*)((long)c + 4L), *(int*)((long)c + 8L), hdc, sourceX, 0, (uint)(*(int*)((long)c + 56L)));
				Module1.SelectObject(hdc, (void*)oldBitmap);
				Module1.DeleteDC(hdc);
			}
		}
	}

	/// <summary>
	/// The base initializer does no work and reports success with 0; the derived initializers
	/// return its value.
	/// </summary>
	internal unsafe static int Initialize(CLCDBase* c)
	{
		return 0;
	}

	internal unsafe static void Close(CLCDBase* c)
	{
	}

	/// <summary>
	/// Returns pointers into the object rather than copies, so callers that write through them
	/// change the object. The origin is at offset 12 and GetSize points at offset 4.
	/// </summary>
	internal unsafe static tagPOINT* GetOrigin(CLCDBase* c)
	{
		return (tagPOINT*)((long)c + 12L);
	}

	internal unsafe static tagSIZE* GetSize(CLCDBase* c)
	{
		return (tagSIZE*)((long)c + 4L);
	}

	/// <summary>
	/// The logical origin at offsets 28 and 32 is the source offset that CLCDBitmap drawing reads
	/// from its bitmap.
	/// </summary>
	internal unsafe static void SetLogicalOrigin(CLCDBase* c, int nX, int nY)
	{
		*(int*)((long)c + 28L) = nX;
		*(int*)((long)c + 32L) = nY;
	}

	internal unsafe static tagPOINT* GetLogicalOrigin(CLCDBase* c)
	{
		return (tagPOINT*)((long)c + 28L);
	}

	internal unsafe static void SetLogicalSize(CLCDBase* c, int nCX, int nCY)
	{
		*(int*)((long)c + 36L) = nCX;
		*(int*)((long)c + 40L) = nCY;
	}

	internal unsafe static tagSIZE* GetLogicalSize(CLCDBase* c)
	{
		return (tagSIZE*)((long)c + 36L);
	}

	/// <summary>
	/// Visibility and inversion are plain int flags at offsets 20 and 24; Show only stores its
	/// flag.
	/// </summary>
	internal unsafe static void Show(CLCDBase* c, int bShow)
	{
		*(int*)((long)c + 20L) = bShow;
	}

	internal unsafe static int IsVisible(CLCDBase* c)
	{
		return *(int*)((long)c + 20L);
	}

	internal unsafe static void Invert(CLCDBase* c, int bEnable)
	{
		*(int*)((long)c + 24L) = bEnable;
	}

	internal unsafe static void ResetUpdate(CLCDBase* c)
	{
	}

	internal unsafe static void OnUpdate(CLCDBase* c, uint dwTimestamp)
	{
	}

	internal unsafe static void SetBackgroundMode(CLCDBase* c, int nMode)
	{
		*(int*)((long)c + 44L) = nMode;
	}

	internal unsafe static int GetBackgroundMode(CLCDBase* c)
	{
		return *(int*)((long)c + 44L);
	}

	/// <summary>
	/// The object type is stored as an int at offset 48 and cast back to the enum on read.
	/// </summary>
	internal unsafe static LGObjectType GetObjectType(CLCDBase* c)
	{
		return (LGObjectType)(*(int*)((long)c + 48L));
	}

	internal unsafe static void SetObjectType(CLCDBase* c, LGObjectType type)
	{
		*(int*)((long)c + 48L) = (int)type;
	}

	/// <summary>
	/// Only the handle is stored, so the bitmap has to stay alive for as long as this object may
	/// draw it.
	/// </summary>
	internal unsafe static void SetBitmap(CLCDBitmap* c, HBITMAP__* hBitmap)
	{
		*(int*)((long)c + 52L) = (int)hBitmap;
	}

	internal unsafe static void SetROP(CLCDBitmap* c, uint dwROP)
	{
		*(int*)((long)c + 56L) = (int)dwROP;
	}

	/// <summary>
	/// Draws nothing without a bitmap. Unlike the animated variant, the source position is the
	/// logical origin, so an origin of (10, 0) shows the bitmap shifted 10 pixels to the left.
	/// </summary>
	internal unsafe static void OnDraw(CLCDBitmap* c, CLCDGfx* rGfx)
	{
		if (*(int*)((long)c + 52L) != 0)
		{
			HDC__* hdc = Module1.CreateCompatibleDC(Module1.GetHdc(rGfx));
			HBITMAP__* oldBitmap = (HBITMAP__*)Module1.SelectObject(hdc, (void*)(*(int*)((long)c + 52L)));
			Module1.BitBlt(Module1.GetHdc(rGfx), 0, 0, *(int*)((long)c + 4L), *(int*)((long)c + 8L), hdc, *(int*)((long)c + 28L), *(int*)((long)c + 32L), (uint)(*(int*)((long)c + 56L)));
			Module1.SelectObject(hdc, (void*)oldBitmap);
			Module1.DeleteDC(hdc);
		}
	}

	/// <summary>
	/// Frees each owned resource only when its field is nonzero and then zeroes the field, so a
	/// second Shutdown frees nothing again. The saved selection at offset 28 is cleared
	/// unconditionally, and the size is reset to 0 by 0.
	/// </summary>
	internal unsafe static void Shutdown(CLCDGfx* c)
	{
		uint lcdBitmap = (uint)(*(int*)((long)c + 12L));
		if (0U != lcdBitmap)
		{
			// Each resource has its own release call: delete for the object at 12, DeleteObject
			// for the GDI bitmap at 24, DeleteArray for the bitmap info at 16 and DeleteDC for the
			// device context at 20.
			Module1.delete((void*)lcdBitmap);
			*(int*)((long)c + 12L) = 0;
		}
		uint bitmap = (uint)(*(int*)((long)c + 24L));
		if (0U != bitmap)
		{
			Module1.DeleteObject((void*)bitmap);
			*(int*)((long)c + 24L) = 0;
			*(int*)((long)c + 32L) = 0;
		}
		*(int*)((long)c + 28L) = 0;
		uint bitmapInfo = (uint)(*(int*)((long)c + 16L));
		if (0U != bitmapInfo)
		{
			Module1.DeleteArray((void*)bitmapInfo);
			*(int*)((long)c + 16L) = 0;
		}
		uint hdc = (uint)(*(int*)((long)c + 20L));
		if (0U != hdc)
		{
			Module1.DeleteDC((HDC__*)hdc);
			*(int*)((long)c + 20L) = 0;
		}
		*(int*)((long)c + 4L) = 0;
		*(int*)((long)c + 8L) = 0;
	}

	/// <summary>
	/// Offset 28 holds the object that was selected before drawing began. Selecting the bitmap only
	/// when that field is zero keeps a second BeginDraw before EndDraw from overwriting the saved
	/// original. Text is then set to white on black.
	/// </summary>
	internal unsafe static void BeginDraw(CLCDGfx* c)
	{
		if (0 == *(int*)((long)c + 28L))
		{
			*(int*)((long)c + 28L) = (int)Module1.SelectObject(*(HDC__**)((long)c + 20L), (void*)(*(int*)((long)c + 24L)));
			Module1.SetTextColor(*(HDC__**)((long)c + 20L), 16777215U);
			Module1.SetBkColor(*(HDC__**)((long)c + 20L), 0U);
		}
	}

	/// <summary>
	/// Any nonzero value draws a white pixel and zero draws a black one.
	/// </summary>
	internal unsafe static void DrawPixel(CLCDGfx* c, int nX, int nY, byte bValue)
	{
		uint crColor;
		if (bValue == 0)
		{
			crColor = 0U;
		}
		else
		{
			crColor = 16777215U;
		}
		Module1.SetPixel(*(HDC__**)((long)c + 20L), nX, nY, crColor);
	}

	/// <summary>
	/// A stock pen is selected only for this line and the previous pen is restored afterwards, so
	/// the call leaves the DC's selection unchanged.
	/// </summary>
	internal unsafe static void DrawLine(CLCDGfx* c, int nX1, int nY1, int nX2, int nY2)
	{
		HPEN__* oldPen = (HPEN__*)Module1.SelectObject(*(HDC__**)((long)c + 20L), Module1.GetStockObject(6));
		Module1.MoveToEx(*(HDC__**)((long)c + 20L), nX1, nY1, null);
		Module1.LineTo(*(HDC__**)((long)c + 20L), nX2, nY2);
		Module1.SelectObject(*(HDC__**)((long)c + 20L), (void*)oldPen);
	}

	/// <summary>
	/// The map and background modes are switched for the output and restored after it. The length
	/// passed to TextOutW is counted by scanning for the terminating null, so "HP" gives 2.
	/// </summary>
	internal unsafe static void DrawText(CLCDGfx* c, int nX, int nY, char* sText)
	{
		int oldMapMode = Module1.SetMapMode(*(HDC__**)((long)c + 20L), 1);
		int oldBkMode = Module1.SetBkMode(*(HDC__**)((long)c + 20L), 1);
		char* end = sText;
		while (*end != '\0')
		{
			end++;
		}
		Module1.TextOutW(*(HDC__**)((long)c + 20L), nX, nY, sText, (int)(end - sText));
		Module1.SetMapMode(*(HDC__**)((long)c + 20L), oldMapMode);
		Module1.SetBkMode(*(HDC__**)((long)c + 20L), oldBkMode);
	}

	/// <summary>
	/// Does nothing unless BeginDraw saved a selection. GdiFlush completes the batched drawing
	/// before the original object is put back, and zeroing the field lets the next BeginDraw select
	/// the bitmap again.
	/// </summary>
	internal unsafe static void EndDraw(CLCDGfx* c)
	{
		if (0 != *(int*)((long)c + 28L))
		{
			Module1.GdiFlush();
			Module1.SelectObject(*(HDC__**)((long)c + 20L), (void*)(*(int*)((long)c + 28L)));
			*(int*)((long)c + 28L) = 0;
		}
	}

	internal unsafe static HDC__* GetHdc(CLCDGfx* c)
	{
		return *(HDC__**)((long)c + 20L);
	}

	internal unsafe static tagBITMAPINFO* GetBitmapInfo(CLCDGfx* c)
	{
		return *(tagBITMAPINFO**)((long)c + 16L);
	}

	internal unsafe static HBITMAP__* GetHBitmap(CLCDGfx* c)
	{
		return *(HBITMAP__**)((long)c + 24L);
	}

	internal unsafe static void SetIcon(CLCDIcon* c, HICON__* hIcon, int nWidth, int nHeight)
	{
		*(int*)((long)c + 52L) = (int)hIcon;
		*(int*)((long)c + 56L) = nWidth;
		*(int*)((long)c + 60L) = nHeight;
	}

	internal unsafe static void OnDraw(CLCDIcon* c, CLCDGfx* rGfx)
	{
		int oldBkMode = Module1.SetBkMode(Module1.GetHdc(rGfx), 1);
		HICON__* icon = (HICON__*)(*(int*)((long)c + 52L));
		if (icon != null)
		{
			Module1.DrawIconEx(Module1.GetHdc(rGfx), 0, 0, icon, *(int*)((long)c + 56L), *(int*)((long)c + 60L), 0U, null, 3U);
		}
		Module1.SetBkMode(Module1.GetHdc(rGfx), oldBkMode);
	}

	/// <summary>
	/// The manager's graphics state is the CLCDGfx embedded at offset 60; Shutdown, GetLCDScreen
	/// and GetBitmapInfo all forward to it.
	/// </summary>
	internal unsafe static void Shutdown(CLCDManager* c)
	{
		Module1.Shutdown((CLCDGfx*)((long)c + 60L));
	}

	internal unsafe static lgLcdBitmap160x43x1* GetLCDScreen(CLCDManager* c)
	{
		return Module1.GetLcdBitmap((CLCDGfx*)((long)c + 60L));
	}

	internal unsafe static tagBITMAPINFO* GetBitmapInfo(CLCDManager* c)
	{
		return Module1.GetBitmapInfo((CLCDGfx*)((long)c + 60L));
	}

	/// <summary>
	/// Elapsed time since SetExpiration is the timestamp minus the start tick at offset 96; the
	/// collection update runs afterwards.
	/// </summary>
	internal unsafe static void OnUpdate(CLCDManager* c, uint dwTimestamp)
	{
		*(int*)((long)c + 100L) = (int)dwTimestamp - *(int*)((long)c + 96L);
		Module1.OnUpdate((CLCDCollection*)c, dwTimestamp);
	}

	/// <summary>
	/// Starts an expiration window: the start tick goes to offset 96, an elapsed time of 0 to
	/// offset 100 and the limit to offset 104.
	/// </summary>
	internal unsafe static void SetExpiration(CLCDManager* c, uint dwMilliseconds)
	{
		*(int*)((long)c + 96L) = (int)Module1.GetTickCount();
		*(int*)((long)c + 100L) = 0;
		*(int*)((long)c + 104L) = (int)dwMilliseconds;
	}

	/// <summary>
	/// A screen is live only when a start tick has been recorded and the elapsed time is at most
	/// the limit, so without a start tick it always counts as expired. With a 5000 ms limit, 5000
	/// ms elapsed is still live and 5001 ms has expired. Both values are compared as unsigned.
	/// </summary>
	internal unsafe static int HasExpired(CLCDManager* c)
	{
		int result;
		if (*(int*)((long)c + 96L) != 0 && (uint)(*(int*)((long)c + 100L)) <= (uint)(*(int*)((long)c + 104L)))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// The manager's button hooks do nothing here.
	/// </summary>
	internal unsafe static void OnLCDButtonDown(CLCDManager* c, int nButton)
	{
	}

	internal unsafe static void OnLCDButtonUp(CLCDManager* c, int nButton)
	{
	}

	/// <summary>
	/// Passes 0 for both extra arguments of the fuller initializer.
	/// </summary>
	internal unsafe static int Initialize(CLCDOutput* c)
	{
		return Module1.Initialize(c, 0, 0);
	}

	/// <summary>
	/// Offset 108 holds the active screen. When none is set, the output treats itself as the
	/// manager and returns its own screen bitmap.
	/// </summary>
	internal unsafe static lgLcdBitmap160x43x1* GetLCDScreen(CLCDOutput* c)
	{
		uint screen = (uint)(*(int*)((long)c + 108L));
		lgLcdBitmap160x43x1* result;
		if (screen != 0U)
		{
			result = Module1.GetLCDScreen((CLCDManager*)screen);
		}
		else
		{
			result = Module1.GetLCDScreen((CLCDManager*)c);
		}
		return result;
	}

	internal unsafe static tagBITMAPINFO* GetBitmapInfo(CLCDOutput* c)
	{
		uint screen = (uint)(*(int*)((long)c + 108L));
		tagBITMAPINFO* result;
		if (screen != 0U)
		{
			result = Module1.GetBitmapInfo((CLCDManager*)screen);
		}
		else
		{
			result = Module1.GetBitmapInfo((CLCDManager*)c);
		}
		return result;
	}

	/// <summary>
	/// While the output is locked (offset 136 nonzero), a request to activate another screen is
	/// ignored. LockScreen uses the same test, so the first lock holds until UnlockScreen or
	/// OnScreenExpired clears both fields.
	/// </summary>
	internal unsafe static void ActivateScreen(CLCDOutput* c, CLCDManager* pScreen)
	{
		if (*(int*)((long)c + 136L) == 0)
		{
			*(int*)((long)c + 108L) = (int)pScreen;
		}
	}

	internal unsafe static void LockScreen(CLCDOutput* c, CLCDManager* pScreen)
	{
		if (*(int*)((long)c + 136L) == 0)
		{
			*(int*)((long)c + 108L) = (int)pScreen;
			*(int*)((long)c + 136L) = 1;
		}
	}

	internal unsafe static void UnlockScreen(CLCDOutput* c)
	{
		*(int*)((long)c + 136L) = 0;
		*(int*)((long)c + 108L) = 0;
	}

	internal unsafe static int IsLocked(CLCDOutput* c)
	{
		return *(int*)((long)c + 136L);
	}

	/// <summary>
	/// The priority is always stored first. Only priority 0 also pushes a bitmap at once, and only
	/// while a device is open. That bitmap is the output's own screen, taken through the manager
	/// cast, not the active screen at offset 108.
	/// </summary>
	internal unsafe static void SetScreenPriority(CLCDOutput* c, uint priority)
	{
		*(int*)((long)c + 132L) = (int)priority;
		if (0U == priority)
		{
			int device = *(int*)((long)c + 128L);
			if (-1 != device)
			{
				Module1.lgLcdUpdateBitmap(device, (lgLcdBitmapHeader*)Module1.GetLCDScreen((CLCDManager*)c), 0U);
			}
		}
	}

	internal unsafe static uint GetScreenPriority(CLCDOutput* c)
	{
		return (uint)(*(int*)((long)c + 132L));
	}

	internal unsafe static void OnScreenExpired(CLCDOutput* c, CLCDManager* pScreen)
	{
		*(int*)((long)c + 136L) = 0;
		*(int*)((long)c + 108L) = 0;
	}

	/// <summary>
	/// Closes the device only if one is open, then sets the handle to -1. IsOpened reads -1 as
	/// closed, and a repeated call does not close the device again.
	/// </summary>
	internal unsafe static void OnClosingDevice(CLCDOutput* c, int hDevice)
	{
		int device = *(int*)((long)c + 128L);
		if (-1 != device)
		{
			Module1.lgLcdClose(device);
			*(int*)((long)c + 128L) = -1;
		}
	}

	/// <summary>
	/// Same pattern for the connection handle at offset 124, which is also -1 when there is no
	/// connection.
	/// </summary>
	internal unsafe static void OnDisconnecting(CLCDOutput* c, int hConnection)
	{
		int connection = *(int*)((long)c + 124L);
		if (-1 != connection)
		{
			Module1.lgLcdDisconnect(connection);
			*(int*)((long)c + 124L) = -1;
		}
	}

	internal unsafe static int IsOpened(CLCDOutput* c)
	{
		int result;
		if (-1 == *(int*)((long)c + 128L))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// The flag is stored even when no device is open, and it reaches the device only while one is
	/// open.
	/// </summary>
	internal unsafe static void SetAsForeground(CLCDOutput* c, int bSetAsForeground)
	{
		*(int*)((long)c + 148L) = bSetAsForeground;
		int device = *(int*)((long)c + 128L);
		if (-1 != device)
		{
			Module1.lgLcdSetAsLCDForegroundApp(device, bSetAsForeground);
		}
	}

	/// <summary>
	/// Stores a stock object at offset 68 and creates a 1-pixel white pen at offset 72, then runs
	/// the base initializer and returns its result.
	/// </summary>
	internal unsafe static int Initialize(CLCDProgressBar* c)
	{
		*(int*)((long)c + 68L) = (int)Module1.GetStockObject(0);
		*(int*)((long)c + 72L) = (int)Module1.CreatePen(2, 1, 16777215U);
		return Module1.Initialize((CLCDBase*)c);
	}

	internal unsafe static void Close(CLCDProgressBar* c)
	{
	}

	/// <summary>
	/// SetPos clamps against the range stored here.
	/// </summary>
	internal unsafe static void SetRange(CLCDProgressBar* c, int nMin, int nMax)
	{
		*(int*)((long)c + 52L) = nMin;
		*(int*)((long)c + 56L) = nMax;
	}

	internal unsafe static RANGE* GetRange(CLCDProgressBar* c)
	{
		return (RANGE*)((long)c + 52L);
	}

	/// <summary>
	/// Clamps to the range, applying the upper bound before the lower one: with a range of 0 to
	/// 100, 150 becomes 100 and -5 becomes 0. If the minimum exceeds the maximum, the minimum wins.
	/// The stored value is also returned.
	/// </summary>
	internal unsafe static float SetPos(CLCDProgressBar* c, float fPos)
	{
		float max = (float)(*(int*)((long)c + 56L));
		float clamped;
		if (fPos < max)
		{
			clamped = fPos;
		}
		else
		{
			clamped = max;
		}
		float min = (float)(*(int*)((long)c + 52L));
		float result;
		if (min > clamped)
		{
			result = min;
		}
		else
		{
			result = clamped;
		}
		*(float*)((long)c + 60L) = result;
		return result;
	}

	internal unsafe static float GetPos(CLCDProgressBar* c)
	{
		return *(float*)((long)c + 60L);
	}

	/// <summary>
	/// Nonzero selects the cursor style and zero selects the filled style; SetProgressStyle writes
	/// the same field directly.
	/// </summary>
	internal unsafe static void EnableCursor(CLCDProgressBar* c, int bEnable)
	{
		CLCDProgressBar.ePROGRESS_STYLE style;
		if (bEnable == 0)
		{
			style = CLCDProgressBar.ePROGRESS_STYLE.STYLE_FILLED;
		}
		else
		{
			style = CLCDProgressBar.ePROGRESS_STYLE.STYLE_CURSOR;
		}
		*(int*)((long)c + 64L) = (int)style;
	}

	internal unsafe static void SetProgressStyle(CLCDProgressBar* c, CLCDProgressBar.ePROGRESS_STYLE eStyle)
	{
		*(int*)((long)c + 64L) = (int)eStyle;
	}

	/// <summary>
	/// Maps a value linearly from one range onto another: 25 in 0 to 100 mapped onto 0 to 160 gives
	/// 160 × 0.25 + 0 = 40.
	/// </summary>
	internal unsafe static float Scalef(CLCDProgressBar* c, float fFromMin, float fFromMax, float fToMin, float fToMax, float fFromValue)
	{
		return (fToMax - fToMin) * ((fFromValue - fFromMin) / (fFromMax - fFromMin)) + fToMin;
	}

	/// <summary>
	/// Same linear map with int ends. The float result is truncated toward zero, so 1 in 0 to 3
	/// mapped onto 0 to 10 gives 3.33 and then 3.
	/// </summary>
	internal unsafe static int Scale(CLCDProgressBar* c, int nFromMin, int nFromMax, int nToMin, int nToMax, int nFromValue)
	{
		float fromMin = (float)nFromMin;
		float toMin = (float)nToMin;
		return (int)((float)(((float)nFromValue - fromMin) / ((float)nFromMax - fromMin)) * (float)((float)nToMax - toMin) + toMin);
	}

	/// <summary>
	/// Defaults are start and end delays of 1000 ms, speed 30 and repeat enabled. The start tick is
	/// written twice, first 0 and then the current tick, so only the tick remains. The text base
	/// initializer runs last and its result is returned.
	/// </summary>
	internal unsafe static int Initialize(CLCDScrollingText* c)
	{
		*(int*)((long)c + 140L) = 1000;
		*(int*)((long)c + 148L) = 30;
		*(int*)((long)c + 160L) = -1;
		*(int*)((long)c + 152L) = 0;
		*(int*)((long)c + 136L) = 0;
		*(int*)((long)c + 152L) = (int)Module1.GetTickCount();
		*(float*)((long)c + 164L) = 0f;
		*(int*)((long)c + 168L) = 0;
		*(int*)((long)c + 144L) = 1000;
		*(int*)((long)c + 156L) = 1;
		return Module1.Initialize((CLCDText*)c);
	}

	internal unsafe static void SetStartDelay(CLCDScrollingText* c, uint dwMilliseconds)
	{
		*(int*)((long)c + 140L) = (int)dwMilliseconds;
	}

	internal unsafe static void SetEndDelay(CLCDScrollingText* c, uint dwMilliseconds)
	{
		*(int*)((long)c + 144L) = (int)dwMilliseconds;
	}

	internal unsafe static void SetSpeed(CLCDScrollingText* c, uint dwSpeed)
	{
		*(int*)((long)c + 148L) = (int)dwSpeed;
	}

	internal unsafe static CLCDScrollingText.eSCROLL_DIR GetScrollDirection(CLCDScrollingText* c)
	{
		return (CLCDScrollingText.eSCROLL_DIR)(*(int*)((long)c + 168L));
	}

	/// <summary>
	/// Scrolling counts as done only when the state field at offset 172 equals 3.
	/// </summary>
	internal unsafe static int IsScrollingDone(CLCDScrollingText* c)
	{
		int result;
		if (3 == *(int*)((long)c + 172L))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal unsafe static void EnableRepeat(CLCDScrollingText* c, int bEnable)
	{
		*(int*)((long)c + 156L) = bEnable;
	}

	/// <summary>
	/// Elapsed time since the start tick at offset 152, using the same wrapping subtraction as the
	/// other timers.
	/// </summary>
	internal unsafe static void OnUpdate(CLCDScrollingText* c, uint dwTimestamp)
	{
		*(int*)((long)c + 136L) = (int)dwTimestamp - *(int*)((long)c + 152L);
	}

	/// <summary>
	/// Defaults are a 2000 ms start delay, speed 30, a step of 7 pixels, state 0 and no carried
	/// fraction. A stock font is stored and set to 8 points only when one is returned.
	/// </summary>
	internal unsafe static int Initialize(CLCDStreamingText* c)
	{
		*(int*)((long)c + 80L) = 0;
		*(int*)((long)c + 64L) = 2000;
		*(int*)((long)c + 68L) = 30;
		*(int*)((long)c + 72L) = 7;
		*(int*)((long)c + 76L) = 0;
		*(int*)((long)c + 60L) = 0;
		*(int*)((long)c + 76L) = (int)Module1.GetTickCount();
		*(int*)((long)c + 84L) = 0;
		*(int*)((long)c + 88L) = 0;
		*(float*)((long)c + 148L) = 0f;
		void* font = Module1.GetStockObject(17);
		*(int*)((long)c + 140L) = (int)font;
		if (font != null)
		{
			Module1.SetFontPointSize(c, 8);
		}
		return Module1.Initialize((CLCDBase*)c);
	}

	/// <summary>
	/// Returns to state 0 with a fresh start tick, clears the carried fraction, marks the boxes for
	/// recalculation and rebuilds the text objects from the stored string.
	/// </summary>
	internal unsafe static void ResetUpdate(CLCDStreamingText* c)
	{
		*(int*)((long)c + 80L) = 0;
		*(int*)((long)c + 60L) = 0;
		*(int*)((long)c + 76L) = (int)Module1.GetTickCount();
		*(int*)((long)c + 88L) = 0;
		*(float*)((long)c + 148L) = 0f;
		*(int*)((long)c + 84L) = 1;
		Module1.RemoveAllText(c);
		// The stored wide string keeps short text inline and long text elsewhere. When its
		// capacity field at offset 20 is 8 or more, the first field is a pointer to the
		// characters; otherwise the characters begin at the string itself. GetText, CStr and _US
		// use the same rule.
		std.wstring* s = (std.wstring*)((long)c + 92L);
		char* chars = (char*)s;
		if (8u <= (uint)(*(int*)((long)s + 20L)))
		{
			chars = *(char**)s;
		}
		Module1.AddText(c, chars);
	}

	internal unsafe static void Show(CLCDStreamingText* c, int bShow)
	{
		Module1.Show((CLCDCollection*)c, bShow);
	}

	/// <summary>
	/// The old font at offset 140 is deleted before the new one is created, and the boxes are
	/// marked for recalculation because the text size may change.
	/// </summary>
	internal unsafe static void SetFont(CLCDStreamingText* c, tagLOGFONTW* lf)
	{
		uint font = (uint)(*(int*)((long)c + 140L));
		if (0U != font)
		{
			Module1.DeleteObject((void*)font);
			*(int*)((long)c + 140L) = 0;
		}
		*(int*)((long)c + 140L) = (int)Module1.CreateFontIndirectW(lf);
		*(int*)((long)c + 84L) = 1;
	}

	internal unsafe static HFONT__* GetFont(CLCDStreamingText* c)
	{
		return *(HFONT__**)((long)c + 140L);
	}

	internal unsafe static void SetAlignment(CLCDStreamingText* c, int nAlignment)
	{
		*(int*)((long)c + 144L) = nAlignment;
	}

	internal unsafe static void SetStartDelay(CLCDStreamingText* c, uint dwMilliseconds)
	{
		*(int*)((long)c + 64L) = (int)dwMilliseconds;
	}

	internal unsafe static void SetSpeed(CLCDStreamingText* c, uint dwSpeed)
	{
		*(int*)((long)c + 68L) = (int)dwSpeed;
	}

	internal unsafe static void SetScrollingStep(CLCDStreamingText* c, uint dwStepInPixels)
	{
		*(int*)((long)c + 72L) = (int)dwStepInPixels;
	}

	/// <summary>
	/// Elapsed time since the tick at offset 76. OnDraw resets that tick on every scrolling pass,
	/// so in the scrolling state this is the time since the previous draw.
	/// </summary>
	internal unsafe static void OnUpdate(CLCDStreamingText* c, uint dwTimestamp)
	{
		*(int*)((long)c + 60L) = (int)dwTimestamp - *(int*)((long)c + 76L);
	}

	internal unsafe static void OnDraw(CLCDStreamingText* c, CLCDGfx* rGfx)
	{
		// A pending recalculation takes the whole pass: the text boxes are rebuilt, and nothing is
		// drawn or scrolled until the next call.
		if (*(int*)((long)c + 84L) != 0)
		{
			Module1.RecalcTextBoxes(c, rGfx);
			*(int*)((long)c + 84L) = 0;
		}
		else
		{
			int state = *(int*)((long)c + 80L);
			// State 0 waits out the start delay and state 1 scrolls; any other state changes
			// nothing here, though the collection is still drawn.
			if (state != 0)
			{
				if (state == 1)
				{
					// Pixels to move are speed times elapsed milliseconds divided by 1000, so
					// speed 30 with 100 ms elapsed gives 3.0 pixels. The product is formed in
					// integer arithmetic before the conversion.
					float pixels = (float)((float)(uint)(*(int*)((long)c + 68L) * *(int*)((long)c + 60L)) / 1000.0);
					*(int*)((long)c + 76L) = (int)Module1.GetTickCount();
					// Scrolling needs more than one text box in the count at offset 56; with one
					// or none, the timer is still reset but nothing moves.
					if ((uint)(*(int*)((long)c + 56L)) > 1U)
					{
						// Movement builds up at offset 148 until it reaches the step size. With
						// step 7, a carry of 5.5 plus 3.0 gives 8.5, so the origins shift by -8
						// and 0.5 is kept. A carry of 2.0 plus 3.0 gives 5.0, which is stored
						// without moving.
						float distance = *(float*)((long)c + 148L) + pixels;
						float step = (float)(uint)(*(int*)((long)c + 72L));
						float carry;
						if (distance >= step)
						{
							carry = distance - (float)(int)distance;
						}
						else
						{
							carry = distance;
						}
						*(float*)((long)c + 148L) = carry;
						// Negative movement is clamped to 0 in both the working distance and the
						// stored carry.
						if (distance < 0f)
						{
							distance = 0f;
						}
						if (carry < 0f)
						{
							*(float*)((long)c + 148L) = 0f;
						}
						if (distance >= step)
						{
							Module1.ApplyOrigins(c, -(int)distance);
						}
					}
				}
			}
			else if ((uint)(*(int*)((long)c + 60L)) > (uint)(*(int*)((long)c + 64L)))
			{
				*(int*)((long)c + 80L) = 1;
				*(int*)((long)c + 60L) = 0;
				*(int*)((long)c + 76L) = (int)Module1.GetTickCount();
			}
			// Once no recalculation is pending, the collection draws its text boxes in every
			// state.
			Module1.OnDraw((CLCDCollection*)c, rGfx);
		}
	}

	/// <summary>
	/// Same font replacement as the streaming text, with the font at offset 76 and the
	/// recalculation flag at offset 92.
	/// </summary>
	internal unsafe static void SetFont(CLCDText* c, tagLOGFONTW* lf)
	{
		uint font = (uint)(*(int*)((long)c + 76L));
		if (0U != font)
		{
			Module1.DeleteObject((void*)font);
			*(int*)((long)c + 76L) = 0;
		}
		*(int*)((long)c + 76L) = (int)Module1.CreateFontIndirectW(lf);
		*(int*)((long)c + 92L) = 1;
	}

	internal unsafe static HFONT__* GetFont(CLCDText* c)
	{
		return *(HFONT__**)((long)c + 76L);
	}

	/// <summary>
	/// Assigning new text clears both margins, copies the value at offset 68 into offset 84 and
	/// flags the layout for recalculation.
	/// </summary>
	internal unsafe static void SetText(CLCDText* c, std.wstring* szText)
	{
		Module1.Assign((std.wstring*)((long)c + 52L), szText);
		*(int*)((long)c + 84L) = *(int*)((long)c + 68L);
		*(int*)((long)c + 104L) = 0;
		*(int*)((long)c + 108L) = 0;
		*(int*)((long)c + 92L) = 1;
	}

	internal unsafe static char* GetText(CLCDText* c)
	{
		std.wstring* s = (std.wstring*)((long)c + 52L);
		char* chars = (char*)s;
		if (8u <= (uint)(*(int*)((long)s + 20L)))
		{
			chars = *(char**)s;
		}
		return chars;
	}

	/// <summary>
	/// Word wrap is bit 16 of the format flags at offset 88; the other bits, including the
	/// alignment, are kept. Layout is flagged for recalculation either way.
	/// </summary>
	internal unsafe static void SetWordWrap(CLCDText* c, int bEnable)
	{
		if (bEnable != 0)
		{
			*(int*)((long)c + 88L) = (*(int*)((long)c + 88L) | 16);
		}
		else
		{
			*(int*)((long)c + 88L) = (*(int*)((long)c + 88L) & -17);
		}
		*(int*)((long)c + 92L) = 1;
	}

	internal unsafe static void SetLeftMargin(CLCDText* c, int nLeftMargin)
	{
		*(int*)((long)c + 104L) = nLeftMargin;
	}

	internal unsafe static void SetRightMargin(CLCDText* c, int nRightMargin)
	{
		*(int*)((long)c + 108L) = nRightMargin;
	}

	internal unsafe static int GetLeftMargin(CLCDText* c)
	{
		return *(int*)((long)c + 104L);
	}

	internal unsafe static int GetRightMargin(CLCDText* c)
	{
		return *(int*)((long)c + 108L);
	}

	internal unsafe static tagSIZE* GetVExtent(CLCDText* c)
	{
		return (tagSIZE*)((long)c + 120L);
	}

	internal unsafe static tagSIZE* GetHExtent(CLCDText* c)
	{
		return (tagSIZE*)((long)c + 128L);
	}

	/// <summary>
	/// Replaces only the alignment bits: the previous alignment stored at offset 116 is masked out
	/// of the flags before the new one is ORed in. Flags 0x11 with old alignment 1 and new
	/// alignment 2 give (0x11 &amp; ~1) | 2 = 0x12, so word wrap survives.
	/// </summary>
	internal unsafe static void SetAlignment(CLCDText* c, int nAlignment)
	{
		*(int*)((long)c + 88L) = (~*(int*)((long)c + 116L) & *(int*)((long)c + 88L) | nAlignment);
		*(int*)((long)c + 116L) = nAlignment;
	}

	/// <summary>
	/// Utils.WString holds its wide string at offset 4, and the inline-or-pointer rule decides
	/// where the characters are.
	/// </summary>
	internal unsafe static char* CStr(Utils.WString* c)
	{
		std.wstring* s = (std.wstring*)((long)c + 4L);
		char* chars = (char*)s;
		if (8u <= (uint)(*(int*)((long)s + 20L)))
		{
			chars = *(char**)s;
		}
		return chars;
	}

	/// <summary>
	/// These CX3Data accessors return pointers into the structure at fixed offsets, not copies.
	/// GetShip and GetString8 both point at offset 8.
	/// </summary>
	internal unsafe static SShip* GetShip(CX3Data* c)
	{
		return (SShip*)((long)c + 8L);
	}

	internal unsafe static STarget* GetTarget(CX3Data* c)
	{
		return (STarget*)((long)c + 124L);
	}

	internal unsafe static Utils.WString* GetString280(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 280L);
	}

	internal unsafe static Utils.WString* GetString36(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 36L);
	}

	internal unsafe static int GetValue308(CX3Data* c)
	{
		return *(int*)((long)c + 308L);
	}

	internal unsafe static int GetValue312(CX3Data* c)
	{
		return *(int*)((long)c + 312L);
	}

	internal unsafe static Utils.WString* GetString412(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 412L);
	}

	internal unsafe static Utils.WString* GetString440(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 440L);
	}

	internal unsafe static Utils.WString* GetString8(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 8L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasValue144(CX3Data* c)
	{
		return *(int*)((long)c + 144L) != 0;
	}

	/// <summary>
	/// Assigns into the stored string rather than keeping the caller's pointer.
	/// </summary>
	internal unsafe static void SetString1312(CX3Data* c, Utils.WString* name)
	{
		Module1.Assign((Utils.WString*)((long)c + 1312L), name);
	}

	internal unsafe static void SetString1340(CX3Data* c, Utils.WString* name)
	{
		Module1.Assign((Utils.WString*)((long)c + 1340L), name);
	}

	/// <summary>
	/// Initializes the embedded narrow string in place and returns the same pointer so calls can be
	/// chained.
	/// </summary>
	internal unsafe static CyString* InitCyString(CyString* c)
	{
		Module1.InitString((std.@string*)c);
		return c;
	}

	internal unsafe static CyString* Assign(CyString* c, std.@string* str)
	{
		Module1.Assign((std.@string*)c, str);
		return c;
	}

	/// <summary>
	/// The lengths must match before any character is compared. Only ASCII A to Z are folded, by
	/// adding 32, so "Ship" equals "SHIP", while every other byte must match exactly.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualsIgnoreCase(CyString* c, sbyte* str)
	{
		sbyte* end = str;
		while (*end != 0)
		{
			end++;
		}
		uint length = (uint)(*(int*)((long)c + 16L));
		if ((long)(end - str) != (long)length)
		{
			return false;
		}
		sbyte* data = Module1.CStr(c);
		for (uint i = 0U; i < length; i++)
		{
			int left = data[i];
			if (left >= 65 && left <= 90)
			{
				left += 32;
			}
			int right = str[i];
			if (right >= 65 && right <= 90)
			{
				right += 32;
			}
			if (left != right)
			{
				return false;
			}
		}
		return true;
	}

	internal unsafe static std.@string* GetString(CyString* c)
	{
		return (std.@string*)c;
	}

	/// <summary>
	/// Same inline-or-pointer rule as the wide strings, but with a capacity threshold of 16 for
	/// one-byte characters.
	/// </summary>
	internal unsafe static sbyte* CStr(CyString* c)
	{
		sbyte* chars = (sbyte*)c;
		if (16u <= (uint)(*(int*)((long)c + 20L)))
		{
			chars = *(sbyte**)c;
		}
		return chars;
	}

	/// <summary>
	/// The length is the count at offset 16; EqualsIgnoreCase and FindPos rely on it instead of
	/// scanning for a terminator.
	/// </summary>
	internal unsafe static uint Length(CyString* c)
	{
		return (uint)(*(int*)((long)c + 16L));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmpty(CyString* c)
	{
		return *(int*)((long)c + 16L) == 0;
	}

	/// <summary>
	/// Returns the index of the first full match at or after curPos, or the string length when
	/// there is none. Each candidate comes from FindChar on the token's first character, and the
	/// remaining characters are compared one by one; a mismatch restarts the search one past the
	/// candidate. For "a,b,c" and token ",c" from 0, candidate 1 fails and candidate 3 matches.
	/// </summary>
	internal unsafe static uint FindPos(CyString* c, sbyte* token, uint curPos)
	{
		sbyte* end = token;
		while (*end != 0)
		{
			end++;
		}
		uint tokenLength = (uint)(end - token);
		uint pos;
		bool found;
		do
		{
			found = true;
			pos = Module1.FindChar((std.@string*)c, *token, curPos);
			if (pos == uint.MaxValue)
			{
				return (uint)(*(int*)((long)c + 16L));
			}
			uint index = pos;
			// A one-character token skips the comparison, so found stays true, the loop ends and
			// the candidate is returned directly.
			if (1U < tokenLength)
			{
				for (uint j = 1U; j < tokenLength; j++)
				{
					index++;
					if (Module1.CStr(c)[index] != token[j])
					{
						found = false;
						break;
					}
				}
				if (found)
				{
					return pos;
				}
			}
			curPos = pos + 1U;
		}
		while (!found);
		return pos;
	}

	/// <summary>
	/// Counts the leading spaces and erases them in one call. A string of only spaces stops at the
	/// terminator and becomes empty, and tabs are not removed.
	/// </summary>
	internal unsafe static CyString* RemoveFirstSpaces(CyString* c)
	{
		uint count = 0U;
		while (Module1.CStr(c)[count] == 32)
		{
			count += 1U;
		}
		Module1.Erase((std.@string*)c, 0U, count);
		return c;
	}

	/// <summary>
	/// Builds a managed string from the characters up to the first null.
	/// </summary>
	internal unsafe static string _US(Utils.WString* str)
	{
		std.wstring* s = (std.wstring*)((long)str + 4L);
		char* chars = (char*)s;
		if (8U <= (uint)(*(int*)((long)s + 20L)))
		{
			chars = *(char**)s;
		}
		return new string(chars);
	}

	[STAThread]
	internal static int main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		string run = null;
		string game = null;
		string extra = null;
		bool advanced = false;
		bool gameArgs = false;
		// Bare arguments fill game first and run second. Later bare arguments, and every bare
		// argument once --gameargs has been seen, are joined with spaces into extra. Options
		// starting with -- are skipped, apart from --advanced. For example, "--advanced Game
		// C:\g\x.exe -w 1" yields game "Game", run "C:\g\x.exe", extra "-w 1" and advanced true.
		for (int i = 0; i < args.Length; i++)
		{
			if (string.Compare(args[i], "--gameargs", false) == 0)
			{
				gameArgs = true;
			}
			else if (string.Compare(args[i], 0, "--", 0, 2, false) == 0)
			{
				if (string.Compare(args[i], "--advanced", false) == 0)
				{
					advanced = true;
				}
			}
			else
			{
				if (!gameArgs)
				{
					if (game == null)
					{
						game = args[i];
						continue;
					}
					if (run == null)
					{
						run = args[i];
						continue;
					}
				}
				extra = ((extra == null) ? args[i] : (extra + " " + args[i]));
			}
		}
		// These fallbacks take raw positions and run only when the loop left the value null. With
		// "--gameargs a b", extra becomes "a b", game becomes "--gameargs" and run becomes "a".
		if (game == null && args.Length >= 1)
		{
			game = args[0];
		}
		if (run == null && args.Length >= 2)
		{
			run = args[1];
		}
		// When no run path is known, the "Run" value under a current-user registry key is used. A
		// missing value becomes an empty string, so no program is started later.
		if (run == null || run.Length == 0)
		{
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Welrovo\\PluginManagerSettings");
			if (registryKey != null)
			{
				run = Convert.ToString(registryKey.GetValue("Run"));
				registryKey.Close();
			}
		}
		// The form receives the game, the extra arguments and the run path, and Application.Run
		// blocks until the form closes.
		GameLauncher.Form1 form = new GameLauncher.Form1(game, extra, run);
		Application.Run(form);
		// The program is started only after the launcher window closes, only if there is a run
		// path and only if the form reports Resume.
		if (!string.IsNullOrEmpty(run) && form.Resume())
		{
			// The program starts in its own folder and receives --advanced only when the launcher
			// did; extra is not passed on. It is started directly rather than through the shell,
			// so run must name an executable file.
			ProcessStartInfo startInfo = new ProcessStartInfo(run);
			FileInfo fileInfo = new FileInfo(run);
			startInfo.WorkingDirectory = fileInfo.DirectoryName;
			if (advanced)
			{
				startInfo.Arguments = "--advanced";
			}
			startInfo.UseShellExecute = false;
			startInfo.WindowStyle = ProcessWindowStyle.Normal;
			Process.Start(startInfo);
		}
		return 0;
	}

	/// <summary>
	/// Grows the capacity at offset 8 by 5 and reallocates the pointer array at offset 12 to 4
	/// bytes per entry. From a capacity of 10, the new capacity is 15 and the block is 60 bytes.
	/// </summary>
	internal unsafe static void ExpandArray(CLcdCustomScreen* c)
	{
		*(int*)((long)c + 8L) = *(int*)((long)c + 8L) + 5;
		int size = *(int*)((long)c + 8L);
		*(int*)((long)c + 12L) = (int)Module1.realloc((void*)(*(int*)((long)c + 12L)), (uint)(size << 2));
	}

	/// <summary>
	/// Overwrites the string of an existing node in the list at offset 24. Positions at or past the
	/// count are ignored, so this never adds entries.
	/// </summary>
	internal unsafe static void SetText(CLcdCustomScreen* c, Utils.WString* v, uint pos)
	{
		Utils.WStringList* texts = (Utils.WStringList*)((long)c + 24L);
		uint count = Module1.Count(texts);
		if (pos < count)
		{
			Utils.WStringNode* node = Module1.GetNode(texts, pos);
			Module1.Assign((Utils.WString*)((long)node + 28L), v);
		}
	}

	/// <summary>
	/// Removes the two pages starting at the index stored at offset 32 from the CEzLcd at offset
	/// 28, clears both string lists and frees both linked node chains. It then zeroes the chain
	/// heads at 36 and 44 along with the fields at 40 and 48.
	/// </summary>
	internal unsafe static void Reset(CLcdCustomScreen* c)
	{
		Module1.RemovePage((CEzLcd*)(uint)(*(int*)((long)c + 28L)), *(int*)((long)c + 32L) + 1);
		Module1.RemovePage((CEzLcd*)(uint)(*(int*)((long)c + 28L)), *(int*)((long)c + 32L));
		Module1.Clear((Utils.WStringList*)((long)c + 20L));
		Module1.Clear((Utils.WStringList*)((long)c + 24L));
		SMoveObject* move = (SMoveObject*)(uint)(*(int*)((long)c + 36L));
		while (move != null)
		{
			// The next link is read before the node is freed, since it cannot be read afterwards.
			// Pointers are 32-bit fields, so each is read as an int.
			SMoveObject* nextMove = (SMoveObject*)(uint)(*(int*)move);
			Module1.delete((void*)move, 36U);
			move = nextMove;
		}
		// Each text node owns a wide string at offset 8, which is destroyed before the 36-byte
		// node is freed.
		SText* text = (SText*)(uint)(*(int*)((long)c + 44L));
		while (text != null)
		{
			SText* nextText = (SText*)(uint)(*(int*)text);
			Module1.Destroy((Utils.WString*)((long)text + 8L));
			Module1.delete((void*)text, 36U);
			text = nextText;
		}
		*(int*)((long)c + 40L) = 0;
		*(int*)((long)c + 36L) = 0;
		*(int*)((long)c + 48L) = 0;
		*(int*)((long)c + 44L) = 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GetFlag4(CX3Data* c)
	{
		return *(byte*)((long)c + 4L) != 0;
	}

	/// <summary>
	/// Reads an int array that starts at offset 324, one 4-byte entry per class, so class 3 reads
	/// offset 336.
	/// </summary>
	internal unsafe static int GetClassValue(CX3Data* c, int s_class)
	{
		return *(int*)(s_class * 4L + (long)c + 324L);
	}

	/// <summary>
	/// Race records are 68 bytes long and start at offset 496, so race 2 begins at offset 632.
	/// </summary>
	internal unsafe static SRaceRep* GetRaceRep(CX3Data* c, int race)
	{
		return (SRaceRep*)((long)c + race * 68L + 496L);
	}

	internal unsafe static Utils.WString* GetString248(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 248L);
	}

	internal unsafe static int GetValue372(CX3Data* c)
	{
		return *(int*)((long)c + 372L);
	}

	internal unsafe static int GetValue376(CX3Data* c)
	{
		return *(int*)((long)c + 376L);
	}

	internal unsafe static int GetValue388(CX3Data* c)
	{
		return *(int*)((long)c + 388L);
	}

	internal unsafe static int GetValue120(CX3Data* c)
	{
		return *(int*)((long)c + 120L);
	}

	internal unsafe static int GetValue236(CX3Data* c)
	{
		return *(int*)((long)c + 236L);
	}

	internal unsafe static int GetValue244(CX3Data* c)
	{
		return *(int*)((long)c + 244L);
	}

	internal unsafe static int GetValue240(CX3Data* c)
	{
		return *(int*)((long)c + 240L);
	}

	internal unsafe static int GetValue396(CX3Data* c)
	{
		return *(int*)((long)c + 396L);
	}

	internal unsafe static int GetValue400(CX3Data* c)
	{
		return *(int*)((long)c + 400L);
	}

	internal unsafe static int GetValue392(CX3Data* c)
	{
		return *(int*)((long)c + 392L);
	}

	internal unsafe static int GetValue320(CX3Data* c)
	{
		return *(int*)((long)c + 320L);
	}

	internal unsafe static Utils.WStringList* GetList1404(CX3Data* c)
	{
		return (Utils.WStringList*)((long)c + 1404L);
	}

	/// <summary>
	/// HandleButtons reaches this same list at offset 1400 through the data pointer it stores.
	/// </summary>
	internal unsafe static Utils.WStringList* GetList1400(CX3Data* c)
	{
		return (Utils.WStringList*)((long)c + 1400L);
	}

	internal unsafe static Utils.WString* GetString1312(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 1312L);
	}

	internal unsafe static Utils.WString* GetString1368(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 1368L);
	}

	internal unsafe static Utils.WString* GetString1340(CX3Data* c)
	{
		return (Utils.WString*)((long)c + 1340L);
	}

	/// <summary>
	/// Handles at most one button per call, testing slots 0 to 3 in order and returning after the
	/// first one triggered. The mode is kept at offset 204 and the page index at offset 208.
	/// </summary>
	internal unsafe static void HandleButtons(CLCDDisplay* c)
	{
		// Slot 0 switches mode 0 to 1, and any other mode to 0.
		if (Module1.ButtonTriggered(*(CEzLcd**)((long)c + 4L), 0) != 0)
		{
			*(int*)((long)c + 204L) = ((*(int*)((long)c + 204L) == 0) ? 1 : 0);
			return;
		}
		// Slot 1 cycles the mode: 2 goes to 3, 3 goes to 6, and any other mode goes to 2.
		if (Module1.ButtonTriggered(*(CEzLcd**)((long)c + 4L), 1) != 0)
		{
			int mode = *(int*)((long)c + 204L);
			if (mode == 2)
			{
				*(int*)((long)c + 204L) = 3;
				return;
			}
			*(int*)((long)c + 204L) = ((mode == 3) ? 6 : 2);
			return;
		}
		else if (Module1.ButtonTriggered(*(CEzLcd**)((long)c + 4L), 2) != 0)
		{
			// Pressing slot 2 again in mode 4 advances the page index and wraps it to 0 at the
			// page count; entering mode 4 from another mode starts at index 0. With 3 pages the
			// index runs 0, 1, 2, 0.
			if (*(int*)((long)c + 204L) == 4)
			{
				*(int*)((long)c + 208L) = *(int*)((long)c + 208L) + 1;
				if (*(int*)((long)c + 208L) >= Module1.GetPageCount(*(CEzLcd**)((long)c + 4L)))
				{
					*(int*)((long)c + 208L) = 0;
				}
			}
			else
			{
				*(int*)((long)c + 208L) = 0;
			}
			*(int*)((long)c + 204L) = 4;
			return;
		}
		else if (Module1.ButtonTriggered(*(CEzLcd**)((long)c + 4L), 3) != 0)
		{
			// The list is reached through the data pointer stored at offset 228, at the same
			// offset 1400 that GetList1400 uses.
			Utils.WStringList* list = (Utils.WStringList*)((long)(*(int*)((long)c + 228L)) + 1400L);
			if (*(int*)((long)c + 204L) == 5)
			{
				*(int*)((long)c + 208L) = *(int*)((long)c + 208L) + 1;
				// Four entries fit on each page, so the last page index is (count - 1) / 4; 9
				// entries give pages 0 to 2. For an empty list the unsigned difference turns into
				// -1 as an int, and -1 / 4 is 0 in integer division.
				int lastPage = (int)(Module1.Count(list) - 1U) / 4;
				if (*(int*)((long)c + 208L) > lastPage)
				{
					*(int*)((long)c + 208L) = 0;
				}
			}
			else
			{
				*(int*)((long)c + 208L) = 0;
			}
			*(int*)((long)c + 204L) = 5;
		}
	}

	/// <summary>
	/// The managed entry point forwards to main with the same arguments and returns its exit code.
	/// </summary>
	[STAThread]
	private static int Main(string[] args) => main(args);
}
