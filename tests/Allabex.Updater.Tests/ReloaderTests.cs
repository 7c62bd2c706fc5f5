/*
 * Runs the reload program against a temporary folder that holds an update folder and an
 * application folder, in two ways. The first runs it as a separate mono process that reads its
 * ReloaderParams from a named pipe. The second calls Reload in this process, where a folder
 * standing in a new file's place makes the copy fail. Each test ends by deleting the backup folder
 * the reloader makes beside its own assembly, because that folder lies outside the temporary
 * folder and is not removed with it.
 */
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

				// The server end exists before the process starts, so the reloader finds the pipe
				// when it connects; the pipe is write-only and allows one instance.
				using (var pipe = new NamedPipeServerStream(AppUpdateConstants.NamedPipe, PipeDirection.Out, 1))
				using (Process reload = Process.Start(new ProcessStartInfo("mono", typeof(Allabex.Reload.Program).Assembly.Location) { UseShellExecute = false }))
				{
					pipe.WaitForConnection();
					new BinaryFormatter().Serialize(pipe, parameters);
					// Disposing the pipe before the wait ends the stream the reloader reads its
					// params from.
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

		[Fact]
		public void Reloader_PutsTheOldVersionBackWhenAFileCannotBeCopied()
		{
			using (var dir = new TempDir())
			{
				dir.Write("update/App.exe", "new");
				dir.Write("update/lib/a.dll", "new dll");
				dir.Write("app/App.exe", "old");
				// a folder stands where a new file goes, so the copy fails
				Directory.CreateDirectory(Path.Combine(dir.Path, "app", "lib", "a.dll"));
				Allabex.Core.MonoControls.Threading.GtkSynchronizationContext.MainThreadSynchronizationContext = new System.Threading.SynchronizationContext();

				var error = Assert.Throws<System.Exception>(() => Allabex.Reload.Program.Reload(new ReloaderParams(new AppInfo(Path.Combine(dir.Path, "app", "App.exe")))
					{ UpdateFilesDir = Path.Combine(dir.Path, "update"), UpdateVersion = "1.2.0.0" }));

				Assert.Equal("Ошибка копирования файлов версии 1.2.0.0.", error.Message);
				Assert.Equal("old", File.ReadAllText(Path.Combine(dir.Path, "app", "App.exe")));
				Directory.Delete(Path.Combine(Path.GetDirectoryName(typeof(Allabex.Reload.Program).Assembly.Location), AppUpdateConstants.BackupFolderName), true);
			}
		}
	}
}
