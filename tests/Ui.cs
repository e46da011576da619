using System;
using System.Linq;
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

	/// <summary>Runs the call while a timer hands each open form to the handler; true once the handler took one.</summary>
	public static bool During(Action call, Func<Form, bool> handler)
	{
		bool handled = false;
		Timer timer = new Timer { Interval = 200, Enabled = true };
		timer.Tick += (sender, e) =>
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				handled |= !handled && handler(form);
			}
		};
		call();
		timer.Dispose();
		return handled;
	}

	/// <summary>Runs the call while a timer closes the window whose caption starts so; true when one was shown.</summary>
	public static bool Closes(string caption, Action call)
	{
		return During(call, form =>
		{
			if (!form.Text.StartsWith(caption))
			{
				return false;
			}
			form.Close();
			return true;
		});
	}
}
