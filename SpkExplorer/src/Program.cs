/*
 * Allows one SPK Explorer per session through a named mutex. The first process deletes any
 * leftover load file and runs the main form with its arguments. A later process appends each
 * argument as a "File: " line to that temp file and returns 0, or shows an error and returns 1
 * when given none.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

[assembly: System.Reflection.AssemblyVersion("1.0.8946.15473")]

internal static class Program
{
	[STAThread]
	internal static int Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		string tempPath = Path.GetTempPath();
		bool createdNew;
		// The "Local\" prefix scopes the name to the current session, so createdNew is false only
		// when another process in this session holds it.
		Mutex mutex = new Mutex(false, "Local\\XSpkExplorer", out createdNew);
		int result;
		if (!createdNew)
		{
			if (args.Length != 0)
			{
				if (File.Exists(tempPath + "\\spkexplorer_load.dat"))
				{
					using (StreamWriter streamWriter = File.AppendText(tempPath + "\\spkexplorer_load.dat"))
					{
						for (int i = 0; i < args.Length; i++)
						{
							streamWriter.WriteLine("File: " + args[i]);
						}
					}
				}
				else
				{
					using (StreamWriter streamWriter = File.CreateText(tempPath + "\\spkexplorer_load.dat"))
					{
						for (int j = 0; j < args.Length; j++)
						{
							streamWriter.WriteLine("File: " + args[j]);
						}
					}
				}
				result = 0;
			}
			else
			{
				MessageBox.Show("There is already another instance of the SPK Explorer Running", "Already Running", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				result = 1;
			}
		}
		else
		{
			if (File.Exists(tempPath + "\\spkexplorer_load.dat"))
			{
				try
				{
					// Delete failures are swallowed, so startup continues with the old file left
					// in place.
					File.Delete(tempPath + "\\spkexplorer_load.dat");
				}
				catch (IOException)
				{
				}
				catch (Exception)
				{
				}
			}
			Application.Run(new SpkExplorer.Form1(args));
			// Keeps the mutex reachable until the form closes; if collected earlier, its handle
			// could close and a later launch would see createdNew as true.
			GC.KeepAlive(mutex);
			result = 0;
		}
		return result;
	}
}
