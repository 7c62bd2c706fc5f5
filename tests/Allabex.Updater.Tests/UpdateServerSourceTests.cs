using System;
using System.IO;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.UpdateWorker;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService;
using Allabex.WCF.UpdateService.Configuration;
using Xunit;

namespace Allabex.Updater.Tests
{
	/// <summary>
	/// The updater (058) with the update server as its source: the WCF update service (039), started by its server
	/// shell over a folder of updates, is asked for the newer versions and gives the files of one.
	/// </summary>
	public class UpdateServerSourceTests
	{
		[Fact]
		public void Worker_ChecksAndDownloadsAVersionFromTheUpdateServer()
		{
			GtkSynchronizationContext.MainThreadSynchronizationContext = new SynchronizationContext();
			using (var dir = new TempDir())
			{
				dir.Write("Updates/App/1.2.0.0/App.exe", "new");
				dir.Write("Updates/App/1.2.0.0/lib/a.dll", "dll");
				UpdateServiceSettings.Initialize(Allabex.WCF.Common.Configuration.ConfigurationSettingsBase.GetExeConfiguration(Path.Combine(dir.Path, "service.config")));
				UpdateServiceSettings.Current.CommonParams.UpdatesDir = Path.Combine(dir.Path, "Updates");
				UpdateServiceSettings.Current.CommonParams.CacheDir = Path.Combine(dir.Path, "Cache");
				var server = new UpdateServiceServer();
				server.Start();
				try
				{
					using (var worker = new UpdateWorker())
					{
						worker.AppInfo = new AppInfo(dir.Write("app/App.exe", "old")) { Version = "1.1.0.0" };
						worker.UpdateSourceType = UpdateSourceType.UpdateServer;
						worker.UpdateServer = new ConnectionParams("http://127.0.0.1:8341/UpdateService");
						worker.TempDir = Path.Combine(dir.Path, "tmp");

						Assert.Equal(new[] { "1.2.0.0" }, worker.CheckUpdates().Versions);
						// as the update window downloads: in the background, the result coming with the finish
						DownloadResult result = null;
						var finished = new ManualResetEvent(false);
						worker.DownloadFinished += (sender, e) => { result = e.Result; finished.Set(); };
						worker.DownloadAsync("1.2.0.0", worker.DownloadDir);
						Assert.True(finished.WaitOne(30000));

						Assert.True(result.Code == DownloadResultCode.OK, result.Error == null ? result.Code.ToString() : result.Error.ToString());
						Assert.Equal("dll", File.ReadAllText(Path.Combine(worker.DownloadDir, "lib", "a.dll")));
					}
				}
				finally
				{
					server.Stop();
				}
			}
		}
	}
}
