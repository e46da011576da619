/*
 * Checks that the explorer window lists its arguments and then the queued files, and that a second
 * launch either queues its files or shows the running message.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class SpkExplorerTests
{
	static readonly string List = Path.GetTempPath() + "\\spkexplorer_load.dat";

	[Fact]
	public void WindowListsItsArgumentsAndTheQueuedFiles()
	{
		File.Delete(List);
		using (var form = new SpkExplorer.Form1(new[] { "a.spk", "b.spk" }))
		{
			form.Show();
			File.WriteAllText(List, "File: c.spk\n");
			Assert.True(Ui.Until(() => form.listView1.Items.Count == 3));
			Assert.Equal(new[] { "a.spk", "b.spk", "c.spk" }, form.listView1.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.Text));
			Assert.False(File.Exists(List));
		}
	}

	[Fact]
	public void SecondLaunchQueuesItsFilesOrSaysItIsRunning()
	{
		File.Delete(List);
		// Holding the named mutex makes Main see a running instance: with files it appends them
		// and returns 0, and without any it shows "Already Running" and returns 1.
		using (new Mutex(false, "Local\\XSpkExplorer"))
		{
			Assert.Equal(0, Program.Main(new[] { "x.spk" }));
			Assert.Equal(0, Program.Main(new[] { "y.spk" }));
			Assert.Equal(new[] { "File: x.spk", "File: y.spk" }, File.ReadAllLines(List));
			int result = 0;
			Assert.True(Ui.Closes("Already Running", () => result = Program.Main(new string[0])));
			Assert.Equal(1, result);
		}
		File.Delete(List);
	}
}
