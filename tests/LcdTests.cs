/*
 * Calls the LCD wrapper straight on raw blocks from @new and checks return codes, fields at fixed
 * offsets and the device's pixel buffer, indexed as rows of 160 bytes with 128 where something is
 * drawn. Pages, soft buttons, the progress bar, scrolling text and the string helpers are each
 * covered.
 */
extern alias Launcher;
using System.Linq;
using System.Threading;
using Launcher::Utils;
using Xunit;
using CEzLcd = Launcher::CEzLcd;
using CLCDStreamingText = Launcher::CLCDStreamingText;
using CyString = Launcher::CyString;
using LGObjectType = Launcher::LGObjectType;
using LGTextSize = Launcher::LGTextSize;
using Module1 = Launcher::Module1;

public unsafe class LcdTests
{
	static CEzLcd* NewLcd()
	{
		var lcd = (CEzLcd*)Module1.@new(772);
		Assert.Equal(0, Module1.Initialize(lcd));
		return lcd;
	}

	static void* Text(CEzLcd* lcd, LGObjectType type) => Module1.AddText(lcd, type, LGTextSize.LG_SMALL, 0, 160, 1);

	static byte[] Screen(CEzLcd* lcd)
	{
		// Update draws the current page first; the copy keeps later frames from changing the
		// returned array.
		Module1.Update(lcd);
		return (byte[])Module1.lcdDevice.Pixels.Clone();
	}

	[Fact]
	public void PageCallsGoToTheCurrentPageAndFailWithoutOne()
	{
		CEzLcd* lcd = NewLcd();
		// Without a page, adding text gives null and SetText on a null object returns a failure
		// code.
		Assert.True(Text(lcd, LGObjectType.LG_STATIC_TEXT) == null);
		fixed (char* text = "x")
		{
			Assert.Equal(-2147467259, Module1.SetText(lcd, null, text));
		}
		Assert.Equal(2, Module1.AddNumberOfPages(lcd, 2));
		Assert.True(Text(lcd, LGObjectType.LG_STATIC_TEXT) != null);
		// Removing page 1 of two still leaves page 0 for new objects; with no page left, a
		// progress bar can't be added.
		Module1.RemovePage(lcd, 1);
		Assert.Equal(1, Module1.GetPageCount(lcd));
		Assert.True(Text(lcd, LGObjectType.LG_STATIC_TEXT) != null);
		Module1.RemovePage(lcd, 0);
		Assert.Equal(0, Module1.GetPageCount(lcd));
		Assert.True(Module1.AddProgressBar(lcd, 0) == null);
	}

	[Fact]
	public void SoftButtonTriggersOnceAndReleasesOnce()
	{
		// No Initialize call here; after button downs with ids 4 and 3, only index 2 reads
		// pressed, and setting the field at 764 to 1 stops it reading as triggered.
		CEzLcd* lcd = (CEzLcd*)Module1.@new(772);
		Module1.OnButtonDown(lcd, 4);
		Module1.OnButtonDown(lcd, 3);
		Assert.Equal(1, Module1.ButtonTriggered(lcd, 2));
		Assert.Equal(new[] { 0, 0, 1, 0 }, Enumerable.Range(0, 4).Select(i => Module1.ButtonIsPressed(lcd, i)));
		*(int*)((long)lcd + 764L) = 1;
		Assert.Equal(0, Module1.ButtonTriggered(lcd, 2));
		Module1.OnButtonUp(lcd, 4);
		Assert.Equal(1, Module1.ButtonReleased(lcd, 2));
	}

	[Fact]
	public void ProgressBarIsDrawnClampedAndScaledOnTheDevice()
	{
		CEzLcd* lcd = NewLcd();
		Module1.AddNewPage(lcd);
		Module1.ShowPage(lcd, 0);
		void* bar = Module1.AddProgressBar(lcd, 0);
		// At 25 the bar lights column 30 of row 2 but not column 50, and nothing on row 10; at 150
		// it lights column 150.
		Module1.SetProgressBarPosition(lcd, bar, 25f);
		byte[] pixels = Screen(lcd);
		Assert.Equal(128, pixels[160 * 2 + 30]);
		Assert.Equal(0, pixels[160 * 2 + 50]);
		Assert.Equal(0, pixels[160 * 10 + 30]);
		Module1.SetProgressBarPosition(lcd, bar, 150f);
		Assert.Equal(128, Screen(lcd)[160 * 2 + 150]);
	}

	[Fact]
	public void LongStreamingTextScrolls()
	{
		CEzLcd* lcd = NewLcd();
		Module1.AddNewPage(lcd);
		Module1.ShowPage(lcd, 0);
		void* text = Text(lcd, LGObjectType.LG_SCROLLING_TEXT);
		// No start delay and a speed of 400 let the text move within the five seconds Until waits.
		Module1.SetStartDelay((CLCDStreamingText*)text, 0);
		Module1.SetTextScrollingSpeed(lcd, text, 400);
		fixed (char* s = "A text far too long for the width of this small screen")
		{
			Module1.SetText(lcd, text, s);
		}
		Screen(lcd);
		byte[] first = Screen(lcd);
		Assert.Contains((byte)128, first);
		Assert.True(Ui.Until(() => !Screen(lcd).SequenceEqual(first)));
		Assert.Equal(2, *(int*)((long)text + 56L));
	}

	[Fact]
	public void StringsAreSearchedTrimmedAndListed()
	{
		// 24 bytes is the string layout: 16 inline bytes, the length at 16 and the capacity at 20;
		// capacity 15 is below 16, so the nine characters stay inline.
		var s = (CyString*)Module1.@new(24);
		var source = (Launcher::std.@string*)Module1.@new(24);
		"  a-b-c-B".Select((c, i) => ((byte*)source)[i] = (byte)c).ToArray();
		*(int*)((long)source + 16L) = 9;
		*(int*)((long)source + 20L) = 15;
		Module1.Assign(Module1.InitCyString(s), source);
		// Without the two leading spaces, "a-b-c-B" has 7 characters: "c-B" is found at 4, the
		// absent "bc" gives 7, and "A-B-C-b" matches when case is ignored.
		Module1.RemoveFirstSpaces(s);
		Assert.Equal(7U, Module1.Length(s));
		fixed (sbyte* cb = new sbyte[] { (sbyte)'c', (sbyte)'-', (sbyte)'B', 0 }, bc = new sbyte[] { (sbyte)'b', (sbyte)'c', 0 }, all = new sbyte[] { (sbyte)'A', (sbyte)'-', (sbyte)'B', (sbyte)'-', (sbyte)'C', (sbyte)'-', (sbyte)'b', 0 })
		{
			Assert.Equal(4U, Module1.FindPos(s, cb, 0));
			Assert.Equal(7U, Module1.FindPos(s, bc, 0));
			Assert.True(Module1.EqualsIgnoreCase(s, all));
		}
		var list = (WStringList*)Module1.@new(4);
		fixed (char* one = "one", two = "a second, longer string")
		{
			Module1.Add(list, one);
			Module1.Add(list, two);
		}
		Assert.Equal(2U, Module1.Count(list));
		Assert.Equal("a second, longer string", Module1._US((WString*)((long)Module1.GetNode(list, 1) + 28L)));
		Module1.Clear(list);
		Assert.Equal(0U, Module1.Count(list));
	}
}
