using System;
using System.IO;
using System.Windows.Forms;

namespace Creator
{
    /// <summary>
    /// The Package Creator's main window: lists the package files it opens, from its arguments and
    /// from the list that later launches queue in the temp folder, and the packages the creation
    /// wizard makes.
    /// </summary>
    public class Form1 : Form
    {
        internal ListView listView1 = new ListView { Dock = DockStyle.Fill, View = View.Details };

        internal ToolStripMenuItem newPackage = new ToolStripMenuItem("&New Package...");

        private Timer timer1 = new Timer { Interval = 500, Enabled = true };

        private int sortColumn = -1;

        private bool sortReverse;

        public Form1(string[] args)
        {
            this.Text = "Package Creator " + Module1.GetVersionString();
            this.listView1.Columns.Add("Name", 150);
            this.listView1.Columns.Add("Path", 400);
            // A second click on the same column reverses its order.
            this.listView1.ColumnClick += (sender, e) =>
            {
                this.sortReverse = e.Column == this.sortColumn && !this.sortReverse;
                this.sortColumn = e.Column;
                this.listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, this.sortReverse);
            };
            this.newPackage.Click += (sender, e) => this.NewPackage();
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("&File", null, this.newPackage));
            this.Controls.Add(this.listView1);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
            this.OpenFiles(args);
            this.timer1.Tick += (sender, e) => this.LoadQueued();
            this.Disposed += (sender, e) => this.timer1.Dispose();
        }

        /// <summary>
        /// True when the arguments carry a command switch rather than only files.
        /// </summary>
        public static bool CheckCommandArguments(string[] args)
        {
            return Array.Exists(args, arg => arg.StartsWith("-"));
        }

        internal void OpenFiles(string[] files)
        {
            foreach (string file in files)
            {
                if (!file.StartsWith("-"))
                {
                    this.listView1.Items.Add(new ListViewItem(new string[] { Path.GetFileName(file), Path.GetFullPath(file) }));
                }
            }
        }

        /// <summary>
        /// Opens the files that main queued for this window, then removes the list. A list still
        /// being written is read on a later tick.
        /// </summary>
        private void LoadQueued()
        {
            string list = Path.GetTempPath() + "\\creator_load.dat";
            try
            {
                if (File.Exists(list))
                {
                    string[] lines = File.ReadAllLines(list);
                    File.Delete(list);
                    this.OpenFiles(Array.ConvertAll(Array.FindAll(lines, line => line.StartsWith("File: ")), line => line.Substring(6)));
                }
            }
            catch (IOException)
            {
            }
        }

        private unsafe void NewPackage()
        {
            using (CreationWizard wizard = new CreationWizard())
            {
                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    this.listView1.Items.Add(new ListViewItem(new string[] { new string(wizard.Package->Name), "new " + WizardPackageType.Types[wizard.Package->Type] }));
                }
            }
        }
    }
}
