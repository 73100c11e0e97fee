using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Tests
{
	// Runs the stand-in host with the class's assembly and the template in a folder of its own.
	internal static class HostRun
	{
		public const string Library = "1214c80e600d475db0a68c5afb7a891d_Proxy.dll";

		// A new empty folder with Host.exe, Subassembly.dll and ProxyDllTemplate.tpl copied in.
		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string name in new string[] { "Host.exe", "Subassembly.dll", "ProxyDllTemplate.tpl" })
			{
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(folder, name));
			}
			return folder;
		}

		// Runs mono Host.exe in the folder; the output is standard output, then standard error.
		public static int Run(string folder, out string output)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "Host.exe");
			start.WorkingDirectory = folder;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process process = Process.Start(start))
			{
				Task<string> error = process.StandardError.ReadToEndAsync();
				output = process.StandardOutput.ReadToEnd() + error.Result;
				process.WaitForExit();
				return process.ExitCode;
			}
		}
	}
}
