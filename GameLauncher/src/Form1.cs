using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Tests")]

namespace GameLauncher
{
	/// <summary>
	/// Starts the game with the extra arguments in the game's folder and shows that it runs, with
	/// the data that the game writes to lcddata.txt there on the LCD; closes when the game ends.
	/// </summary>
	public class Form1 : Form
	{
		internal Label label1 = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

		internal unsafe CLCDDisplay* display;

		private string dataFile;

		private Process game;

		private bool ended;

		private Timer timer1 = new Timer { Interval = 100 };

		public unsafe Form1(string game, string extra, string run)
		{
			this.Text = "Game Launcher";
			this.ClientSize = new Size(360, 80);
			this.Controls.Add(this.label1);
			try
			{
				string folder = Path.GetDirectoryName(Path.GetFullPath(game));
				this.game = Process.Start(new ProcessStartInfo(game, extra) { WorkingDirectory = folder, UseShellExecute = false });
				this.dataFile = Path.Combine(folder, "lcddata.txt");
				this.label1.Text = "Running " + Path.GetFileName(game) + (!string.IsNullOrEmpty(run) ? ("\nthen " + Path.GetFileName(run)) : "");
			}
			catch (Exception e)
			{
				this.label1.Text = "Cannot start " + game + ": " + e.Message;
				return;
			}
			this.display = (CLCDDisplay*)Module1.@new(240U);
			Module1.Initialize(this.display);
			this.timer1.Tick += (sender, e) => this.Tick();
			this.timer1.Start();
			this.Disposed += (sender, e) =>
			{
				this.timer1.Dispose();
				Module1.Shutdown(this.display);
			};
		}

		/// <summary>
		/// True when the window closed because the game ended, false when the user closed it first.
		/// </summary>
		public bool Resume()
		{
			return this.ended;
		}

		private unsafe void Tick()
		{
			if (this.game.HasExited)
			{
				this.ended = true;
				this.Close();
			}
			else
			{
				Module1.Update(this.display, this.dataFile);
			}
		}
	}
}
