using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// The program started as a new user starts it (Alronor.exe, so Main), in a home that has no
	/// ~/.config yet. In the Workspace collection so its windows never meet another test's.
	/// </summary>
	[Collection("Workspace")]
	public class StartTests
	{
		private readonly WorkspaceFixture m_Fixture;

		public StartTests(WorkspaceFixture fixture) { m_Fixture = fixture; }

		[Fact]
		public void ANewUserWithoutAnApplicationDataFolderGetsTheProgramBrowsingTheFolder()
		{
			string home = Path.Combine(Path.GetTempPath(), "alronor-home-" + Guid.NewGuid().ToString("N"));
			string config = Path.Combine(home, ".config");
			Directory.CreateDirectory(home);
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Alronor.exe") + "\" \"" + m_Fixture.Folder + "\"") { UseShellExecute = false };
			start.EnvironmentVariables["HOME"] = home;
			start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
			using (Process program = Process.Start(start))
			{
				try
				{
					// The main window browses the folder (its thumbnail index is written), then the
					// first-run Options dialog waits for the user.
					string index = Path.Combine(config, "Imagina", "Imagina Thumbnail Folders Index.bin");
					for (DateTime end = DateTime.Now.AddSeconds(60); !program.HasExited && !File.Exists(index) && DateTime.Now < end; )
						Thread.Sleep(100);
					Assert.False(program.HasExited);
					Assert.True(File.Exists(index));
					using (FileStream instance = new FileStream(Path.Combine(config, "ImaginaInstance0"), FileMode.Open))
						Assert.Throws<IOException>(() => instance.Lock(0, 1));
				}
				finally
				{
					if (!program.HasExited) program.Kill();
					program.WaitForExit();
					Directory.Delete(home, true);
				}
			}
		}
	}
}
