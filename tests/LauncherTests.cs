/*
 * Starts shell scripts as the game and as the program run after it, and checks each one's
 * arguments and working folder from the file it writes.
 */
extern alias Launcher;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Form1 = Launcher::GameLauncher.Form1;
using Module1 = Launcher::Module1;

public class LauncherTests
{
	internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "launcher-test");

	internal static string Script(string name, string body)
	{
		string path = Path.Combine(Folder, name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
		Process.Start("chmod", "+x " + path).WaitForExit();
		return path;
	}

	static string Output(string name)
	{
		string path = Path.Combine(Folder, name);
		// The trailing newline from echo marks the file as complete; deleting it lets the next run
		// be awaited the same way.
		Assert.True(Ui.Until(() => File.Exists(path) && File.ReadAllText(path).EndsWith("\n")));
		string text = File.ReadAllText(path).Trim();
		File.Delete(path);
		return text;
	}

	[Fact]
	public void GameRunsWithItsArgumentsThenTheRunPathStarts()
	{
		string game = Script("game.sh", "echo \"$@ $(pwd)\" > game.out");
		string run = Script("run/run.sh", "echo \"$@ $(pwd)\" > ../run.out");
		// The game gets the plain arguments in its own folder, and "--advanced" goes only to the
		// second path, which runs in its own folder.
		Module1.main(new[] { game, run, "one", "two", "--advanced" });
		Assert.Equal("one two " + Folder, Output("game.out"));
		Assert.Equal("--advanced " + Path.Combine(Folder, "run"), Output("run.out"));
		// Without a second path, main takes one from the Run value of this key; once the value is
		// deleted, only the game runs and main returns 0.
		Registry.CurrentUser.CreateSubKey("Software\\Welrovo\\PluginManagerSettings").SetValue("Run", run);
		Module1.main(new[] { game });
		Assert.Equal(Folder, Output("game.out"));
		Assert.Equal(Path.Combine(Folder, "run"), Output("run.out"));
		Registry.CurrentUser.OpenSubKey("Software\\Welrovo\\PluginManagerSettings", true).DeleteValue("Run");
		Assert.Equal(0, Module1.main(new[] { game }));
		Assert.Equal(Folder, Output("game.out"));
	}

	[Fact]
	public void ClosingBeforeTheGameEndsDoesNotResume()
	{
		using (var form = new Form1(Script("long.sh", "sleep 2"), null, null))
		{
			form.Show();
			form.Close();
			Assert.False(form.Resume());
		}
	}
}
