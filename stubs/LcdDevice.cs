// Stand-in for the LCD device and its driver library: a small window that shows the 160x43
// monochrome screen it is sent (each pixel 3x3, lit where the byte's high bit is set) and has the
// device's four soft buttons under it. A press is reported until it has been read once.
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal class LcdDevice : Form
{
	internal byte[] Pixels = new byte[160 * 43];

	internal uint Pressed;

	internal uint Latched;

	internal LcdDevice()
	{
		this.Text = "LCD";
		this.ClientSize = new Size(480, 165);
		for (int i = 0; i < 4; i++)
		{
			uint bit = 1U << i;
			Button button = new Button { Bounds = new Rectangle(30 + i * 110, 135, 90, 24) };
			button.MouseDown += (sender, e) => { this.Pressed |= bit; this.Latched |= bit; };
			button.MouseUp += (sender, e) => this.Pressed &= ~bit;
			this.Controls.Add(button);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		e.Graphics.Clear(Color.FromArgb(170, 200, 140));
		for (int i = 0; i < this.Pixels.Length; i++)
		{
			if (this.Pixels[i] >= 128)
			{
				e.Graphics.FillRectangle(Brushes.Black, i % 160 * 3, i / 160 * 3, 3, 3);
			}
		}
	}
}

internal partial class Module1
{
	internal static LcdDevice lcdDevice;

	internal static int lgLcdConnect(string appFriendlyName)
	{
		return 1;
	}

	/// <summary>Opens the device window, or shows the one already open; the device's handle.</summary>
	internal static int lgLcdOpen(int connection, int index)
	{
		if (Module1.lcdDevice == null || Module1.lcdDevice.IsDisposed)
		{
			Module1.lcdDevice = new LcdDevice();
		}
		Module1.lcdDevice.Show();
		return 1;
	}

	internal unsafe static int lgLcdReadSoftButtons(int device, uint* buttons)
	{
		*buttons = Module1.lcdDevice.Pressed | Module1.lcdDevice.Latched;
		Module1.lcdDevice.Latched = 0U;
		return 0;
	}

	internal unsafe static int lgLcdUpdateBitmap(int device, lgLcdBitmapHeader* bitmap, uint priority)
	{
		Marshal.Copy((System.IntPtr)((long)bitmap + 4L), Module1.lcdDevice.Pixels, 0, 160 * 43);
		Module1.lcdDevice.Invalidate();
		return 0;
	}

	internal static int lgLcdSetAsLCDForegroundApp(int device, int foregroundYesNoFlag)
	{
		Module1.lcdDevice.TopMost = foregroundYesNoFlag != 0;
		return 0;
	}

	internal static int lgLcdClose(int device)
	{
		Module1.lcdDevice.Close();
		return 0;
	}

	internal static int lgLcdDisconnect(int connection)
	{
		return 0;
	}
}
