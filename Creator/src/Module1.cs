/*
 * Runs the package creator as a single instance guarded by the named mutex "SpkCreator". When
 * another instance holds it, any arguments are appended as "File: " lines to creator_load.dat in
 * the temp folder, and no window opens. Otherwise that file is deleted and the main form runs with
 * the arguments.
 */
using System;

partial class Module1 {
	[System.STAThread]
	internal static int main(string[] args) {
		string tempPath = System.IO.Path.GetTempPath();
		System.Threading.Mutex mutex = null;
		try {
			// When the arguments pass this check, no mutex is made, so the window opens even while
			// another instance runs.
			if (Creator.Form1.CheckCommandArguments(args)) {
				mutex = null;
			}
			else {
				mutex = new System.Threading.Mutex(false, "SpkCreator");
			}

			// A zero timeout makes WaitOne return at once; false means another process already
			// owns the mutex.
			if (mutex != null && !mutex.WaitOne(0, false)) {
				if (args.Length != 0) {
					if (System.IO.File.Exists(tempPath + "\\creator_load.dat")) {
						using (System.IO.StreamWriter stream = System.IO.File.AppendText(tempPath + "\\creator_load.dat")) {
							int j = 0;
							while (j < args.Length) {
								stream.WriteLine("File: " + args[j]);
								j++;
							}
						}
					}
					else {
						using (System.IO.StreamWriter stream = System.IO.File.CreateText(tempPath + "\\creator_load.dat")) {
							int i = 0;
							while (i < args.Length) {
								stream.WriteLine("File: " + args[i]);
								i++;
							}
						}
					}
				}
				else {
					_ = System.Windows.Forms.MessageBox.Show("There is already another instance of the Package Creator Running", "Already Running", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			else {
				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(defaultValue: false);
				// Lines left from earlier runs are removed before the form starts, and a failed
				// delete is ignored.
				if (System.IO.File.Exists(tempPath + "\\creator_load.dat")) {
					try {
						System.IO.File.Delete(tempPath + "\\creator_load.dat");
					}
					catch (System.IO.IOException) {
					}
					catch (System.Exception) {
					}
				}

				System.Windows.Forms.Application.Run(new Creator.Form1(args));
			}
		}
		catch (System.Threading.AbandonedMutexException) {
		}
		finally {
			mutex?.Close();
		}

		return 0;
	}

	/// <summary>
	/// Beta 0 adds no suffix, so this gives "1.51".
	/// </summary>
	internal static string GetVersionString() => GetVersionString(1.51f, 0);

	/// <summary>
	/// The version with two decimals, "1.51" for 1.51; a nonzero beta number follows it.
	/// </summary>
	internal static string GetVersionString(float version, int beta) => version.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + (beta != 0 ? " Beta " + beta : "");

	[System.STAThread]
	static int Main(string[] args) => main(args);
}
