using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Tests")]

namespace SpkExplorer
{
	/// <summary>
	/// The main window: lists each file it opens, from its arguments and from the list that later
	/// launches queue in the temp folder.
	/// </summary>
	public class Form1 : Form
	{
		internal ListView listView1 = new ListView { Dock = DockStyle.Fill, View = View.Details };

		private Timer timer1 = new Timer { Interval = 500, Enabled = true };

		public Form1(string[] args)
		{
			this.Text = "SPK Explorer";
			this.listView1.Columns.Add("Name", 150);
			this.listView1.Columns.Add("Path", 400);
			this.Controls.Add(this.listView1);
			foreach (string file in args)
			{
				this.OpenFile(file);
			}
			this.timer1.Tick += (sender, e) => this.LoadQueued();
			this.Disposed += (sender, e) => this.timer1.Dispose();
		}

		internal void OpenFile(string file)
		{
			this.listView1.Items.Add(new ListViewItem(new string[] { Path.GetFileName(file), Path.GetFullPath(file) }));
		}

		/// <summary>
		/// Opens the files that Program.Main queued for this window, then removes the list. A list
		/// still being written is read on a later tick.
		/// </summary>
		internal void LoadQueued()
		{
			string list = Path.GetTempPath() + "\\spkexplorer_load.dat";
			try
			{
				if (!File.Exists(list))
				{
					return;
				}
				string[] lines = File.ReadAllLines(list);
				File.Delete(list);
				foreach (string line in lines)
				{
					if (line.StartsWith("File: "))
					{
						this.OpenFile(line.Substring(6));
					}
				}
			}
			catch (IOException)
			{
			}
		}
	}
}
