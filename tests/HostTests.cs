/*
 * Runs the host in a fresh temporary folder through HostRun and checks its output and the proxy
 * library it leaves. Each run must exit with zero and print the four call names, each followed by
 * the same filled text. Between runs the tests change the template's presence, content and write
 * time to show when the library is rebuilt, kept or removed.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
	public class HostTests
	{
		private const string Calls = "GetLogicalNames{0}\nGetInputParameters{0}\nGetOutputParameters{0}\nDraw{0}\n";
		private const string Filled = " RStO12_Tafel_2_Zeile_1_2_V2019 1214c80e600d475db0a68c5afb7a891d 13.0.613.0";

		private static void AssertCallsCameThrough(string folder)
		{
			string output;
			Assert.Equal(0, HostRun.Run(folder, out output));
			// Dropping carriage returns lets Windows line endings match the expected text.
			Assert.Equal(string.Format(Calls, Filled), output.Replace("\r", ""));
		}

		[Fact]
		public void FirstStartCompilesTheLibraryAndForwardsTheFourCalls()
		{
			string folder = HostRun.NewFolder();
			AssertCallsCameThrough(folder);
			Assert.True(File.Exists(Path.Combine(folder, HostRun.Library)));
		}

		[Fact]
		public void LibraryIsRebuiltOnlyWhenTheTemplateIsNewer()
		{
			string folder = HostRun.NewFolder();
			string library = Path.Combine(folder, HostRun.Library);
			string template = Path.Combine(folder, "ProxyDllTemplate.tpl");
			AssertCallsCameThrough(folder);

			// A library an hour older than the template must be rewritten on the next run.
			DateTime older = File.GetLastWriteTime(template).AddHours(-1);
			File.SetLastWriteTime(library, older);
			AssertCallsCameThrough(folder);
			Assert.True(File.GetLastWriteTime(library) > older);

			// Whole seconds, since a write time set under Mono keeps microseconds at most.
			DateTime same = new DateTime(2026, 1, 1);
			// Equal write times cause no rebuild, so the library keeps exactly this time.
			File.SetLastWriteTime(template, same);
			File.SetLastWriteTime(library, same);
			AssertCallsCameThrough(folder);
			Assert.Equal(same, File.GetLastWriteTime(library));
		}

		[Fact]
		public void MissingTemplateKeepsTheLibraryAndBrokenTemplateFailsTheHost()
		{
			string folder = HostRun.NewFolder();
			string library = Path.Combine(folder, HostRun.Library);
			string template = Path.Combine(folder, "ProxyDllTemplate.tpl");
			string output;
			AssertCallsCameThrough(folder);

			File.Delete(template);
			DateTime built = File.GetLastWriteTime(library);
			AssertCallsCameThrough(folder);
			Assert.Equal(built, File.GetLastWriteTime(library));

			// A newer template that is not C# makes the host fail, and the library is gone
			// afterwards.
			File.WriteAllText(template, "not C#");
			File.SetLastWriteTime(template, built.AddHours(1));
			Assert.NotEqual(0, HostRun.Run(folder, out output));
			Assert.Contains("TypeInitializationException", output);
			Assert.Contains("Failed to compile assembly from source!", output);
			Assert.False(File.Exists(library));
		}
	}
}
