/*
 * Drives the package creator's window, wizard and launch through Windows Forms, pumping messages
 * with the Ui helpers. The window tests delete the queue file, show a form, write "File: name"
 * lines to it, then wait until the form lists them and deletes the file.
 */
extern alias CreatorApp;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CreatorApp::Creator;
using Xunit;
using Module1 = CreatorApp::Module1;

public class CreatorTests
{
	static readonly string List = Path.GetTempPath() + "\\creator_load.dat";

	static string[] Names(Form1 form) => form.listView1.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

	[Fact]
	public void VersionStringShowsTheBetaOnlyWhenSet()
	{
		Assert.Equal("1.51", Module1.GetVersionString(1.51f, 0));
		Assert.Equal("2.00 Beta 3", Module1.GetVersionString(2f, 3));
	}

	[Fact]
	public void WindowListsFilesSkipsSwitchesAndSortsByColumn()
	{
		File.Delete(List);
		// The "-x" switch is not listed, so the two file arguments plus the queued file make three
		// items.
		using (var form = new Form1(new[] { "y.spk", "-x", "x.spk" }))
		{
			form.Show();
			Assert.Contains("1.51", form.Text);
			File.WriteAllText(List, "File: z.spk\n");
			Assert.True(Ui.Until(() => form.listView1.Items.Count == 3));
			Assert.False(File.Exists(List));
			// OnColumnClick is protected, so reflection raises a header click on column 0; the
			// first click sorts ascending and the second reverses the order.
			MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
			click.Invoke(form.listView1, new object[] { new ColumnClickEventArgs(0) });
			Assert.Equal(new[] { "x.spk", "y.spk", "z.spk" }, Names(form));
			click.Invoke(form.listView1, new object[] { new ColumnClickEventArgs(0) });
			Assert.Equal(new[] { "z.spk", "y.spk", "x.spk" }, Names(form));
		}
	}

	[Fact]
	public void WizardCreatesTheTypePickedAndFormListsIt()
	{
		using (var form = new Form1(new string[0]))
		{
			form.Show();
			// Timer ticks run only while messages are pumped, so the handler finds the wizard
			// while the button's click is still running it.
			Assert.True(Ui.During(form.newPackage.PerformClick, open =>
			{
				var wizard = open as CreationWizard;
				if (wizard == null)
				{
					return false;
				}
				Assert.False(wizard.buttonNext.Enabled);
				// Next stays disabled until a type is picked; the last radio button is the type
				// the form later lists as "new Ship Package".
				wizard.page.Controls.OfType<RadioButton>().Last().Checked = true;
				Assert.True(wizard.buttonNext.Enabled);
				wizard.buttonNext.PerformClick();
				Assert.True(wizard.buttonBack.Enabled);
				Assert.False(wizard.buttonNext.Enabled);
				wizard.buttonBack.PerformClick();
				Assert.IsType<WizardPackageType>(wizard.page);
				wizard.buttonNext.PerformClick();
				wizard.page.Controls.OfType<TextBox>().Single().Text = "Freighter";
				wizard.buttonNext.PerformClick();
				return true;
			}));
			Assert.Equal(new[] { "Freighter", "new Ship Package" }, form.listView1.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
		}
	}

	[Fact]
	public void SecondLaunchQueuesFilesUnlessASwitchOpensItsOwnWindow()
	{
		File.Delete(List);
		var held = new ManualResetEvent(false);
		var release = new ManualResetEvent(false);
		// Another thread holds the named mutex, so each main call acts as a second launch: files
		// are appended to the queue file, no arguments shows "Already Running", and a switch opens
		// its own window.
		new Thread(() =>
		{
			using (var mutex = new Mutex(true, "SpkCreator"))
			{
				held.Set();
				release.WaitOne();
				mutex.ReleaseMutex();
			}
		}).Start();
		held.WaitOne();
		Module1.main(new[] { "a.spk" });
		Module1.main(new[] { "b.spk" });
		Assert.Equal(new[] { "File: a.spk", "File: b.spk" }, File.ReadAllLines(List));
		Assert.True(Ui.Closes("Already Running", () => Module1.main(new string[0])));
		Assert.True(Form1.CheckCommandArguments(new[] { "a.spk", "-x" }));
		Assert.False(Form1.CheckCommandArguments(new[] { "a.spk" }));
		Assert.True(Ui.Closes("Package Creator", () => Module1.main(new[] { "-x" })));
		release.Set();
		File.Delete(List);
	}
}
