using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using Allabex.ApplicationUpdate.Mono;
using Xunit;

namespace Allabex.Updater.Tests
{
	public class ReloaderTests
	{
		[Fact]
		public void Reloader_ReadsItsParamsFromThePipeAndCopiesTheVersion()
		{
			using (var dir = new TempDir())
			{
				dir.Write("update/App.exe", "new");
				dir.Write("update/lib/a.dll", "new dll");
				dir.Write("app/App.exe", "old");
				var parameters = new ReloaderParams(new AppInfo(Path.Combine(dir.Path, "app", "App.exe"))) { UpdateFilesDir = Path.Combine(dir.Path, "update"), UpdateVersion = "1.2.0.0" };

				using (var pipe = new NamedPipeServerStream(AppUpdateConstants.NamedPipe, PipeDirection.Out, 1))
				using (Process reload = Process.Start(new ProcessStartInfo("mono", typeof(Allabex.Reload.Program).Assembly.Location) { UseShellExecute = false }))
				{
					pipe.WaitForConnection();
					new BinaryFormatter().Serialize(pipe, parameters);
					pipe.Dispose();
					Assert.True(reload.WaitForExit(30000));
					Assert.Equal(1, reload.ExitCode);
				}
				Assert.Equal("new", File.ReadAllText(Path.Combine(dir.Path, "app", "App.exe")));
				Assert.Equal("new dll", File.ReadAllText(Path.Combine(dir.Path, "app", "lib", "a.dll")));
				// The reloader saved the replaced App.exe beside itself.
				Directory.Delete(Path.Combine(Path.GetDirectoryName(typeof(Allabex.Reload.Program).Assembly.Location), AppUpdateConstants.BackupFolderName), true);
			}
		}
	}
}
