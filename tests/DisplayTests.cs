/*
 * Runs the launcher form on a script with a data file beside it, then checks what the display
 * reads from that file and how the soft buttons move it between modes and pages. Fields are read
 * at fixed offsets, and each pointer is held as a 32-bit value that Pointer widens.
 */
extern alias Launcher;
using System;
using System.IO;
using System.Linq;
using Launcher::Utils;
using Xunit;
using CEzLcd = Launcher::CEzLcd;
using CLCDDisplay = Launcher::CLCDDisplay;
using CLCDText = Launcher::CLCDText;
using CX3Data = Launcher::CX3Data;
using Form1 = Launcher::GameLauncher.Form1;
using Module1 = Launcher::Module1;

public unsafe class DisplayTests
{
	static int* Field(void* o, long offset) => (int*)((long)o + offset);

	static void* Pointer(void* o, long offset) => (void*)(uint)*Field(o, offset);

	static void Press(CLCDDisplay* display, uint button, int mode, int page)
	{
		var lcd = (CEzLcd*)Pointer(display, 4L);
		// Waiting for every button to read released keeps the new latch from merging with the last
		// press; the fields at 204 and 208 must then match the expected mode and page.
		Assert.True(Ui.Until(() => Enumerable.Range(0, 4).All(i => Module1.ButtonIsPressed(lcd, i) == 0)));
		Module1.lcdDevice.Latched |= button;
		Assert.True(Ui.Until(() => *Field(display, 204L) == mode && *Field(display, 208L) == page));
	}

	static void Write(string file, string text, int second)
	{
		File.WriteAllText(file, text);
		// Each write gets its own modification time, so the later call carries a later second.
		File.SetLastWriteTimeUtc(file, new DateTime(2026, 1, 1).AddSeconds(second));
	}

	[Fact]
	public void DisplayShowsTheDataFileAndItsCustomScreenByTheSoftButtons()
	{
		string game = LauncherTests.Script("lcd/game.sh", "sleep 10");
		string data = Path.Combine(Path.GetDirectoryName(game), "lcddata.txt");
		Write(data, "String8=Nova\nValue120=57\nList1400=a\nList1400=b\nList1400=c\nList1400=d\nList1400=e\nScreen=Cargo,2\nText=1,Hold\nMove=0,0,30,5,0,>>\n", 1);
		using (var form = new Form1(game, null, null))
		{
			form.Show();
			CLCDDisplay* display = form.display;
			var lcd = (CEzLcd*)Pointer(display, 4L);
			var d = (CX3Data*)Pointer(display, 228L);
			Assert.True(Ui.Until(() => Module1.GetValue120(d) == 57 && Module1.lcdDevice.Pixels.Contains((byte)128)));
			Assert.Equal("Nova", Module1._US((WString*)Module1.GetShip(d)));
			Assert.Equal(3, Module1.GetPageCount(lcd));
			Press(display, 2, 2, 0);
			Press(display, 2, 3, 0);
			Press(display, 2, 6, 0);
			Press(display, 1, 0, 0);
			Press(display, 4, 4, 0);
			Press(display, 4, 4, 1);
			void* screen = Pointer(display, 32L);
			void* text = (void*)(uint)((int*)Pointer(screen, 12L))[1];
			Assert.True(Ui.Until(() => new string(Module1.GetText((CLCDText*)text)) == "Hold"));
			int* moving = (int*)Pointer(screen, 36L);
			int x = moving[2];
			Assert.True(Ui.Until(() => moving[2] != x));
			Press(display, 8, 5, 0);
			Press(display, 8, 5, 1);
			Press(display, 8, 5, 0);
			// The rewrite holds a single value, so the extra pages and the ship name go and the
			// old data is not merged into the new.
			Write(data, "Value120=3\n", 2);
			Assert.True(Ui.Until(() => Module1.GetPageCount(lcd) == 1 && Module1.GetValue120(d) == 3));
			Assert.Equal("", Module1._US((WString*)Module1.GetShip(d)));
		}
	}
}
