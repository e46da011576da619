/*
 * Declares the layouts that Module1 reaches only through pointers: field-less structs whose Size
 * matches the blocks @new hands out and the offsets read, enums passed to the page functions, and
 * the string and list shapes that Strings.cs walks. Each access is a cast plus an offset, so a
 * Size must cover the largest offset used on that type plus its width.
 */
using System.Runtime.InteropServices;

// The native types of the 32-bit build: opaque structs of the sizes that the offsets use, read
// and written through pointers and offsets, with pointers kept in 32-bit fields.
[StructLayout(LayoutKind.Sequential, Size = 772)] internal struct CEzLcd { }
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct CEzLcdPage { }
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct CLCDBase { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal struct CLCDCollection { }
[StructLayout(LayoutKind.Sequential, Size = 108)] internal struct CLCDManager { }
/// <summary>
/// CEzLcd keeps this output at 532, so it ends at 708, where the current-page pointer sits.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 176)] internal struct CLCDOutput { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CLCDGfx { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal struct CLCDBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal struct CLCDAnimatedBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct CLCDIcon { }
[StructLayout(LayoutKind.Sequential, Size = 136)] internal struct CLCDText { }
/// <summary>
/// These sizes match AddText's allocations, and a streaming text keeps its string at 92.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct CLCDStreamingText { }
[StructLayout(LayoutKind.Sequential, Size = 1408)] internal struct CX3Data { }
[StructLayout(LayoutKind.Sequential, Size = 116)] internal struct SShip { }
[StructLayout(LayoutKind.Sequential, Size = 112)] internal struct STarget { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct SRaceRep { }
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct CLcdCustomScreen { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct SMoveObject { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct SText { }
[StructLayout(LayoutKind.Sequential, Size = 240)] internal struct CLCDDisplay { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CyString { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RANGE { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct tagPOINT { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct tagSIZE { }
[StructLayout(LayoutKind.Sequential, Size = 92)] internal struct tagLOGFONTW { }
[StructLayout(LayoutKind.Sequential, Size = 44)] internal struct tagBITMAPINFO { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct lgLcdBitmapHeader { }
/// <summary>
/// 6884 is the 4-byte header plus 160*43 = 6880 bytes, one per pixel; lgLcdUpdateBitmap copies from
/// offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 6884)] internal struct lgLcdBitmap160x43x1 { }
internal struct HDC__ { }
internal struct HBITMAP__ { }
internal struct HFONT__ { }
internal struct HICON__ { }
internal struct HPEN__ { }

[StructLayout(LayoutKind.Sequential, Size = 76)]
internal struct CLCDProgressBar
{
	/// <summary>
	/// AddProgressBar casts LGProgressBarType to this enum, so both enums must keep the same order.
	/// </summary>
	internal enum ePROGRESS_STYLE { STYLE_FILLED, STYLE_CURSOR }
}

[StructLayout(LayoutKind.Sequential, Size = 176)]
internal struct CLCDScrollingText
{
	internal enum eSCROLL_DIR { SCROLL_HORZ, SCROLL_VERT }
}

internal enum LGObjectType { LG_SCROLLING_TEXT, LG_STATIC_TEXT, LG_ICON, LG_PROGRESS_BAR, LG_BITMAP }

/// <summary>
/// Worked height from AddText: two medium lines give 2*(8*4/3+1) = 22 pixels.
/// </summary>
internal enum LGTextSize { LG_SMALL, LG_MEDIUM, LG_BIG }

internal enum LGProgressBarType { LG_FILLED, LG_CURSOR }

namespace std
{
	// std::wstring: eight inline chars or a pointer at 0, length 16, capacity 20.
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct wstring { }
	// std::string: the same with 16 inline bytes.
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct @string { }
}

namespace Utils
{
	[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct WString { }
	// The first node, or 0.
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct WStringList { }
	// The next node at 0, the string at 28.
	[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct WStringNode { }
}
