using System.IO;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.UpdateWorker;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using Xunit;

namespace Allabex.Updater.Tests
{
	public class UpdaterAuditTests
	{
		// As the client sets it up: only the working folder is given, the reloader is started from
		// its temporary folder under it and copies the version into the application's folder.
		[Fact]
		public void UpdateFrom_WithAWorkingDir_StartsTheReloaderAndCopiesTheVersion()
		{
			GtkSynchronizationContext.MainThreadSynchronizationContext = new SynchronizationContext();
			using (var dir = new TempDir())
			{
				dir.Write("app/App.exe", "old");
				using (var worker = new UpdateWorker())
				{
					worker.AppInfo = new AppInfo(Path.Combine(dir.Path, "app", "App.exe")) { Version = "1.1.0.0" };
					worker.WorkingDir = Path.Combine(dir.Path, "work");
					dir.Write(Path.Combine(worker.DownloadDir, "App.exe"), "new");

					UpdateResult result = worker.UpdateFrom(Path.GetDirectoryName(typeof(Allabex.Reload.Program).Assembly.Location), "1.2.0.0");

					Assert.True(UpdateResultCode.OK == result.Code, result.Error == null ? null : result.Error.ToString());
					Assert.Equal("new", File.ReadAllText(Path.Combine(dir.Path, "app", "App.exe")));
				}
			}
		}
	}
}
