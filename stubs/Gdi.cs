// Stand-in for Win32's GDI and GetTickCount: a plain GDI that really draws, handing on to
// System.Drawing (libgdiplus under Mono). Handles are small integers into one table of device
// contexts, bitmaps, fonts, pens and brushes; stock objects are never deleted. Handles read from
// 64-bit slots keep their low 32 bits, as the 32-bit build stored them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal partial class Module1
{
	private class DeviceContext
	{
		internal Graphics Graphics;

		// The selected bitmap, font, pen and brush.
		internal int[] Selected = new int[4];

		internal Stack<GraphicsState> Saved = new Stack<GraphicsState>();

		internal uint TextColor, BkColor;

		internal int BkMode = 2, MapMode = 1, X, Y;
	}

	private static List<object> gdiObjects = new List<object> { null };

	private static Dictionary<int, int> stockObjects = new Dictionary<int, int>();

	private unsafe static object Gdi(void* h)
	{
		return Module1.gdiObjects[(int)(long)h];
	}

	private unsafe static DeviceContext Dc(HDC__* h)
	{
		return (DeviceContext)Module1.Gdi(h);
	}

	private unsafe static void* NewHandle(object o)
	{
		Module1.gdiObjects.Add(o);
		return (void*)(Module1.gdiObjects.Count - 1);
	}

	private static Color ColorOf(uint color)
	{
		return Color.FromArgb((int)(color & 255U), (int)(color >> 8 & 255U), (int)(color >> 16 & 255U));
	}

	internal static uint GetTickCount()
	{
		return (uint)Environment.TickCount;
	}

	internal unsafe static void* GetStockObject(int i)
	{
		if (!Module1.stockObjects.ContainsKey(i))
		{
			// WHITE_BRUSH 0, NULL_BRUSH 5, WHITE_PEN 6, DEFAULT_GUI_FONT 17.
			object o = i == 17 ? new Font(FontFamily.GenericSansSerif, 11f, GraphicsUnit.Pixel) : i == 6 ? new Pen(Color.White) : (object)new SolidBrush(i == 0 ? Color.White : Color.Empty);
			Module1.stockObjects[i] = (int)Module1.NewHandle(o);
		}
		return (void*)Module1.stockObjects[i];
	}

	/// <summary>A memory DC, holding a 1x1 bitmap until another is selected.</summary>
	internal unsafe static HDC__* CreateCompatibleDC(HDC__* hdc)
	{
		DeviceContext dc = new DeviceContext();
		HDC__* result = (HDC__*)Module1.NewHandle(dc);
		Module1.SelectObject(result, Module1.NewHandle(new Bitmap(1, 1)));
		Module1.SelectObject(result, Module1.GetStockObject(17));
		Module1.SelectObject(result, Module1.GetStockObject(6));
		Module1.SelectObject(result, Module1.GetStockObject(0));
		return result;
	}

	/// <summary>A top-down 32-bit bitmap of the header's size over bits from the heap.</summary>
	internal unsafe static HBITMAP__* CreateDIBSection(HDC__* hdc, tagBITMAPINFO* info, uint usage, void** bits, void* section, uint offset)
	{
		int width = *(int*)((long)info + 4L);
		int height = Math.Abs(*(int*)((long)info + 8L));
		*bits = Module1.@new((uint)(width * height * 4));
		return (HBITMAP__*)Module1.NewHandle(new Bitmap(width, height, width * 4, PixelFormat.Format32bppRgb, (IntPtr)(*bits)) { Tag = (IntPtr)(*bits) });
	}

	internal unsafe static void* SelectObject(HDC__* hdc, void* h)
	{
		DeviceContext dc = Module1.Dc(hdc);
		object o = Module1.Gdi(h);
		int kind = o is Bitmap ? 0 : o is Font ? 1 : o is Pen ? 2 : 3;
		int previous = dc.Selected[kind];
		dc.Selected[kind] = (int)(long)h;
		if (kind == 0)
		{
			dc.Graphics?.Dispose();
			dc.Graphics = Graphics.FromImage((Bitmap)o);
			dc.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			dc.Saved.Clear();
		}
		return (void*)previous;
	}

	internal unsafe static int DeleteDC(HDC__* hdc)
	{
		Module1.Dc(hdc).Graphics.Dispose();
		Module1.gdiObjects[(int)(long)hdc] = null;
		return 1;
	}

	internal unsafe static int DeleteObject(void* h)
	{
		if (!Module1.stockObjects.ContainsValue((int)(long)h))
		{
			object o = Module1.Gdi(h);
			if (o is Bitmap && ((Bitmap)o).Tag is IntPtr)
			{
				Module1.delete((void*)(IntPtr)((Bitmap)o).Tag);
			}
			((IDisposable)o).Dispose();
			Module1.gdiObjects[(int)(long)h] = null;
		}
		return 1;
	}

	internal unsafe static int BitBlt(HDC__* hdc, int x, int y, int cx, int cy, HDC__* hdcSrc, int x1, int y1, uint rop)
	{
		Graphics g = Module1.Dc(hdc).Graphics;
		g.CompositingMode = CompositingMode.SourceCopy;
		g.DrawImage((Bitmap)Module1.gdiObjects[Module1.Dc(hdcSrc).Selected[0]], new Rectangle(x, y, cx, cy), x1, y1, cx, cy, GraphicsUnit.Pixel);
		g.CompositingMode = CompositingMode.SourceOver;
		return 1;
	}

	/// <summary>Fills with the selected brush (PATCOPY), black (BLACKNESS) or white.</summary>
	internal unsafe static int PatBlt(HDC__* hdc, int x, int y, int w, int h, uint rop)
	{
		DeviceContext dc = Module1.Dc(hdc);
		Brush brush = rop == 0xF00021U ? (Brush)Module1.gdiObjects[dc.Selected[3]] : rop == 0x42U ? Brushes.Black : Brushes.White;
		dc.Graphics.FillRectangle(brush, x, y, w, h);
		return 1;
	}

	internal unsafe static uint SetTextColor(HDC__* hdc, uint color)
	{
		uint previous = Module1.Dc(hdc).TextColor;
		Module1.Dc(hdc).TextColor = color;
		return previous;
	}

	internal unsafe static uint SetBkColor(HDC__* hdc, uint color)
	{
		uint previous = Module1.Dc(hdc).BkColor;
		Module1.Dc(hdc).BkColor = color;
		return previous;
	}

	internal unsafe static int SetBkMode(HDC__* hdc, int mode)
	{
		int previous = Module1.Dc(hdc).BkMode;
		Module1.Dc(hdc).BkMode = mode;
		return previous;
	}

	/// <summary>Only MM_TEXT (1), one logical unit a pixel, is drawn; the mode is kept.</summary>
	internal unsafe static int SetMapMode(HDC__* hdc, int mode)
	{
		int previous = Module1.Dc(hdc).MapMode;
		Module1.Dc(hdc).MapMode = mode;
		return previous;
	}

	internal unsafe static uint SetPixel(HDC__* hdc, int x, int y, uint color)
	{
		using (SolidBrush brush = new SolidBrush(Module1.ColorOf(color)))
		{
			Module1.Dc(hdc).Graphics.FillRectangle(brush, x, y, 1, 1);
		}
		return color;
	}

	internal unsafe static int MoveToEx(HDC__* hdc, int x, int y, tagPOINT* previous)
	{
		Module1.Dc(hdc).X = x;
		Module1.Dc(hdc).Y = y;
		return 1;
	}

	internal unsafe static int LineTo(HDC__* hdc, int x, int y)
	{
		DeviceContext dc = Module1.Dc(hdc);
		dc.Graphics.DrawLine((Pen)Module1.gdiObjects[dc.Selected[2]], dc.X, dc.Y, x, y);
		Module1.MoveToEx(hdc, x, y, null);
		return 1;
	}

	internal unsafe static int TextOutW(HDC__* hdc, int x, int y, char* text, int length)
	{
		int* rect = stackalloc int[4];
		rect[0] = x;
		rect[1] = y;
		rect[2] = 4096;
		rect[3] = 4096;
		return Module1.DrawTextW(hdc, text, length, rect, 32U);
	}

	/// <summary>Draws in the rectangle (left, top, right, bottom) with DT_CENTER 1, DT_RIGHT 2 and DT_WORDBREAK 16; an opaque background mode fills behind the text.</summary>
	internal unsafe static int DrawTextW(HDC__* hdc, char* text, int length, int* rect, uint format)
	{
		DeviceContext dc = Module1.Dc(hdc);
		string s = new string(text, 0, length);
		Font font = (Font)Module1.gdiObjects[dc.Selected[1]];
		using (StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic))
		using (SolidBrush brush = new SolidBrush(Module1.ColorOf(dc.TextColor)))
		{
			stringFormat.Alignment = (format & 1U) != 0 ? StringAlignment.Center : (format & 2U) != 0 ? StringAlignment.Far : StringAlignment.Near;
			stringFormat.FormatFlags = (format & 16U) != 0 ? 0 : StringFormatFlags.NoWrap;
			// Two lines high at least: a line that does not fit whole is not drawn; the clip region still cuts it.
			RectangleF area = RectangleF.FromLTRB(rect[0], rect[1], rect[2], Math.Max(rect[3], rect[1] + 2 * font.Height));
			if (dc.BkMode == 2)
			{
				SizeF size = dc.Graphics.MeasureString(s, font, area.Size, stringFormat);
				using (SolidBrush background = new SolidBrush(Module1.ColorOf(dc.BkColor)))
				{
					dc.Graphics.FillRectangle(background, area.X, area.Y, size.Width, size.Height);
				}
			}
			dc.Graphics.DrawString(s, font, brush, area, stringFormat);
		}
		return font.Height;
	}

	internal unsafe static int GetTextExtentPoint32W(HDC__* hdc, char* text, int length, tagSIZE* size)
	{
		DeviceContext dc = Module1.Dc(hdc);
		Font font = (Font)Module1.gdiObjects[dc.Selected[1]];
		*(int*)size = (int)Math.Ceiling(dc.Graphics.MeasureString(new string(text, 0, length), font, PointF.Empty, StringFormat.GenericTypographic).Width);
		*(int*)((long)size + 4L) = font.Height;
		return 1;
	}

	internal unsafe static int SaveDC(HDC__* hdc)
	{
		DeviceContext dc = Module1.Dc(hdc);
		dc.Saved.Push(dc.Graphics.Save());
		return dc.Saved.Count;
	}

	/// <summary>Only -1, the state saved last, is restored.</summary>
	internal unsafe static int RestoreDC(HDC__* hdc, int saved)
	{
		DeviceContext dc = Module1.Dc(hdc);
		dc.Graphics.Restore(dc.Saved.Pop());
		return 1;
	}

	internal unsafe static int OffsetViewportOrgEx(HDC__* hdc, int x, int y, tagPOINT* previous)
	{
		Module1.Dc(hdc).Graphics.TranslateTransform(x, y);
		return 1;
	}

	internal unsafe static int IntersectClipRect(HDC__* hdc, int left, int top, int right, int bottom)
	{
		Module1.Dc(hdc).Graphics.IntersectClip(Rectangle.FromLTRB(left, top, right, bottom));
		return 2;
	}

	internal static int GdiFlush()
	{
		foreach (object o in Module1.gdiObjects)
		{
			(o as DeviceContext)?.Graphics.Flush(FlushIntention.Sync);
		}
		return 1;
	}

	internal unsafe static int DrawIconEx(HDC__* hdc, int x, int y, HICON__* icon, int cx, int cy, uint step, void* brush, uint flags)
	{
		Module1.Dc(hdc).Graphics.DrawIcon((Icon)Module1.Gdi(icon), new Rectangle(x, y, cx, cy));
		return 1;
	}

	/// <summary>A solid pen of the width and colour; the style is not drawn.</summary>
	internal unsafe static void* CreatePen(int style, int width, uint color)
	{
		return Module1.NewHandle(new Pen(Module1.ColorOf(color), width));
	}

	/// <summary>A sans-serif font of the height (lfHeight at 0, in pixels).</summary>
	internal unsafe static HFONT__* CreateFontIndirectW(tagLOGFONTW* lf)
	{
		return (HFONT__*)Module1.NewHandle(new Font(FontFamily.GenericSansSerif, Math.Max(1, Math.Abs(*(int*)lf)), GraphicsUnit.Pixel));
	}
}
