using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
	/// <summary>Pumps the message loop until the condition holds or five seconds pass.</summary>
	public static bool Until(Func<bool> condition)
	{
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!condition() && DateTime.Now < end)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(20);
		}
		return condition();
	}

	/// <summary>Runs the call while a timer closes the message box with this caption; true when one was shown.</summary>
	public static bool ClosesMessageBox(string caption, Action call)
	{
		bool shown = false;
		Timer timer = new Timer { Interval = 200, Enabled = true };
		timer.Tick += (sender, e) =>
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == caption)
				{
					shown = true;
					form.Close();
					return;
				}
			}
		};
		call();
		timer.Dispose();
		return shown;
	}
}
