using System;
using System.IO;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.FilesCopier;
using Allabex.ApplicationUpdate.Mono.Components.UpdateWorker;
using Allabex.ApplicationUpdate.Mono.Configuration;
using Allabex.ApplicationUpdate.Mono.DataServices;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace Allabex.Updater.Tests
{
	public class UpdaterTests
	{
		public UpdaterTests()
		{
			// No GTK main loop runs in these tests: the components' events are raised inline.
			GtkSynchronizationContext.MainThreadSynchronizationContext = new SynchronizationContext();
		}

		[Fact]
		public void Settings_AreCreatedSavedAndReadBack()
		{
			using (var dir = new TempDir())
			{
				string file = Path.Combine(dir.Path, "update.config");
				UpdateSettings.Initialize(file, new UpdateSettings { Mode = UpdateMode2.OnStartup, ZipDownload = true, FileDownloadMode = TransferMode.Buffered });
				Assert.True(File.Exists(file));

				UpdateSettings.Current.Mode = UpdateMode2.Background;
				UpdateSettings.Current.UpdateSourceType = UpdateSourceType.FileServer;
				UpdateSettings.Current.FileServer.DirectoryPath = "/srv/updates";
				UpdateSettings.Current.Save();

				UpdateSettings.Initialize(file);
				Assert.Equal(UpdateMode2.Background, UpdateSettings.Current.Mode);
				Assert.True(UpdateSettings.Current.ZipDownload);
				Assert.Equal(UpdateSourceType.FileServer, UpdateSettings.Current.UpdateSourceType);
				Assert.Equal("/srv/updates", UpdateSettings.Current.FileServer.DirectoryPath);
			}
		}

		// The updater's own settings (no schedule set) are saved under Mono and read back.
		[Fact]
		public void AppUpdate_SavesItsParamsWithoutAScheduleAndReadsThemBack()
		{
			using (var dir = new TempDir())
			{
				string file = Path.Combine(dir.Path, "update.config");
				var update = new Allabex.ApplicationUpdate.Mono.Components.AppUpdate.AppUpdate();
				update.ReadParams(file);
				update.Mode = UpdateMode2.Background;
				update.SaveParams();

				var again = new Allabex.ApplicationUpdate.Mono.Components.AppUpdate.AppUpdate();
				again.ReadParams(file);
				Assert.Equal(UpdateMode2.Background, again.Mode);
			}
		}

		private static UpdateWorker CreateWorker(string source, string version)
		{
			var worker = new UpdateWorker();
			worker.AppInfo = new AppInfo(Path.Combine(source, "App.exe")) { Version = version };
			worker.UpdateSourceType = UpdateSourceType.FileServer;
			worker.FileServer = new DirectoryInfo(source);
			return worker;
		}

		[Fact]
		public void CheckUpdates_FindsTheNewerVersionsOfAFolderSource()
		{
			using (var dir = new TempDir())
			{
				dir.Write("App/1.0.0.0/App.exe", "old");
				dir.Write("App/1.2.0.0/App.exe", "new");
				dir.Write("App/1.2.0.0/history.txt", "fixed things");
				dir.Write("App/1.10.0.0/App.exe", "newest");
				using (UpdateWorker worker = CreateWorker(dir.Path, "1.1.0.0"))
				{
					CheckUpdatesResult result = worker.CheckUpdates();

					Assert.Equal(CheckUpdatesResultCode.NewVersionRelease, result.Code);
					Assert.Equal(new[] { "1.2.0.0", "1.10.0.0" }, result.Versions);
					Assert.Null(result.History.Text);
				}
			}
		}

		// The client keeps one version per major version (BaseAppVersionParts 1): the newest, whatever
		// order the folder lists its version folders in.
		[Fact]
		public void CheckUpdates_OffersTheNewestVersionOfTheClientsMajorVersion()
		{
			using (var dir = new TempDir())
			{
				foreach (string version in new[] { "1.1.0.0", "1.2.0.0", "1.3.0.0" })
					dir.Write("App/" + version + "/App.exe", version);
				using (UpdateWorker worker = CreateWorker(dir.Path, "1.0.0.0"))
				{
					worker.AppInfo.BaseAppVersionParts = 1;
					Assert.Equal(new[] { "1.3.0.0" }, worker.CheckUpdates().Versions);
				}
			}
		}

		[Fact]
		public void CheckUpdates_WithoutANewerVersion_ComparesTheFilesOfTheCurrentOne()
		{
			using (var dir = new TempDir())
			using (var app = new TempDir())
			{
				dir.Write("App/1.0.0.0/App.exe", "same");
				dir.Write("App/1.0.0.0/lib/a.dll", "changed");
				app.Write("App.exe", "same");
				app.Write("lib/a.dll", "old");
				using (UpdateWorker worker = CreateWorker(dir.Path, "1.0.0.0"))
				{
					worker.AppInfo = new AppInfo(Path.Combine(app.Path, "App.exe")) { Version = "1.0.0.0" };
					CheckUpdatesResult result = worker.CheckUpdates();

					Assert.Equal(CheckUpdatesResultCode.FilesChanged, result.Code);
					Assert.Equal(Path.Combine("lib", "a.dll"), Assert.Single(result.ChangedFiles, f => f.IsFile).RelativeName);
				}
			}
		}

		// The reloader (its files taken from the test's folder) meets a file where the version has a
		// folder: it rolls the copy back, puts the replaced App.exe back, and the update fails.
		[Fact]
		public void UpdateFrom_RollsBackAVersionTheReloaderCannotCopy()
		{
			using (var dir = new TempDir())
			{
				dir.Write("app/App.exe", "old");
				dir.Write("app/lib", "in the way");
				using (UpdateWorker worker = CreateWorker(dir.Path, "1.1.0.0"))
				{
					worker.AppInfo = new AppInfo(Path.Combine(dir.Path, "app", "App.exe")) { Version = "1.1.0.0" };
					worker.TempDir = Path.Combine(dir.Path, "tmp");
					dir.Write(Path.Combine(worker.DownloadDir, "App.exe"), "new");
					dir.Write(Path.Combine(worker.DownloadDir, "lib", "a.dll"), "dll");

					UpdateResult result = worker.UpdateFrom(Path.GetDirectoryName(typeof(Allabex.Reload.Program).Assembly.Location), "1.2.0.0");

					Assert.Equal(UpdateResultCode.Error, result.Code);
					Assert.Equal("old", File.ReadAllText(Path.Combine(dir.Path, "app", "App.exe")));
				}
			}
		}

		[Fact]
		public void FolderSource_ThatIsMissing_IsAConnectionError()
		{
			Assert.Throws<ConnectionException>(() => new UpdateFileService(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
			Assert.Throws<NotImplementedException>(() => new UpdateDataService((UpdateSourceType)42, null));
		}

		// Empty listeners for each event of the copier, as its owner has.
		private static void Subscribe(FilesCopier copier)
		{
			copier.BeforeStarted += (sender, e) => { };
			copier.Started += (sender, e) => { };
			copier.BeforeFileStarted += (sender, e) => { };
			copier.Progress += (sender, e) => { };
			copier.Finished += (sender, e) => { };
		}

		[Fact]
		public void FilesCopier_CopiesAVersionAndRollsBackAFailedCopy()
		{
			using (var src = new TempDir())
			using (var dst = new TempDir())
			{
				src.Write("App.exe", "exe");
				src.Write("lib/a.dll", "dll");
				var copier = new FilesCopier(src.Path, dst.Path);
				Subscribe(copier);

				CopierResult copied = copier.Copy("*.*", true);
				Assert.True(copied.Code == CopierResultCode.OK, copied.Error == null ? "" : copied.Error.ToString());
				Assert.Equal("dll", File.ReadAllText(Path.Combine(dst.Path, "lib", "a.dll")));

				// A destination file where the copy needs a folder makes the copy fail halfway.
				using (var dst2 = new TempDir())
				{
					dst2.Write("lib", "in the way");
					var failing = new FilesCopier(src.Path, dst2.Path);
					Subscribe(failing);
					CopierResult result = failing.Copy("*.*", true);
					Assert.Equal(CopierResultCode.Error, result.Code);

					Assert.True(File.Exists(Path.Combine(dst2.Path, "App.exe")));
					failing.Rollback();
					Assert.False(File.Exists(Path.Combine(dst2.Path, "App.exe")));
					Assert.Equal("in the way", File.ReadAllText(Path.Combine(dst2.Path, "lib")));
				}
			}
		}

		// The rollback deletes the folders the copy made, parents first: a subfolder already gone
		// with its parent is no error.
		[Fact]
		public void FilesCopier_RollsBackTheNestedFoldersItMade()
		{
			using (var src = new TempDir())
			using (var dst = new TempDir())
			{
				src.Write("lib/x/a.dll", "dll");
				var copier = new FilesCopier(src.Path, dst.Path);
				Subscribe(copier);
				Assert.Equal(CopierResultCode.OK, copier.Copy("*.*", true).Code);

				Assert.Equal(CopierResultCode.OK, copier.Rollback().Code);
				Assert.Empty(Directory.GetFileSystemEntries(dst.Path));
			}
		}

		// One copier copies again (the end of the first copy left a cancellation standing: the
		// second copy stopped after its first block, deleted the file and was cancelled).
		[Fact]
		public void FilesCopier_CopiesAgainWithTheSameCopier()
		{
			using (var src = new TempDir())
			using (var dst = new TempDir())
			{
				src.Write("App.exe", "exe");
				var copier = new FilesCopier(src.Path, dst.Path);
				Subscribe(copier);
				Assert.Equal(CopierResultCode.OK, copier.Copy("*.*", true).Code);

				src.Write("App.exe", "new exe");
				Assert.Equal(CopierResultCode.OK, copier.Copy("*.*", true).Code);
				Assert.Equal("new exe", File.ReadAllText(Path.Combine(dst.Path, "App.exe")));
			}
		}

		// An upload to a folder source keeps the version's empty files (the new file was made with
		// a buffer of the file's length, 0, which is refused).
		[Fact]
		public void FolderSource_UploadsAnEmptyFile()
		{
			using (var src = new TempDir())
			using (var dir = new TempDir())
			{
				string empty = src.Write("empty.txt", "");
				var service = new UpdateFileService(dir.Path);
				service.CreateAppVersion("App", "1.0.0.0");
				service.SaveUpdateItem("App", "1.0.0.0", new Allabex.WCF.UpdateService.Common.UpdateItemInfo(empty, false), false, true);
				Assert.Equal("", File.ReadAllText(Path.Combine(dir.Path, "App", "1.0.0.0", "empty.txt")));
			}
		}

		// The updater takes over the host's update log, an NLog file target with no archive file
		// name as 087's Loggers makes it (reading the unset archive name threw).
		[Fact]
		public void NLogLogger_TakesOverAFileTargetWithoutAnArchiveName()
		{
			var target = new NLog.Targets.FileTarget("update") { FileName = "/tmp/update.log", Layout = "${message}" };
			var config = new NLog.Config.LoggingConfiguration();
			config.AddTarget(target);
			config.AddRule(NLog.LogLevel.Trace, NLog.LogLevel.Fatal, target, "update");
			var factory = new NLog.LogFactory { Configuration = config };

			var logger = new Allabex.ApplicationUpdate.Mono.Logger.NLogLogger(factory.GetLogger("update"));
			Assert.Equal("/tmp/update.log", ((Allabex.ApplicationUpdate.Mono.Logger.NLogLoggerInfo)logger.Info).FileName);
			Assert.Null(((Allabex.ApplicationUpdate.Mono.Logger.NLogLoggerInfo)logger.Info).ArchiveFileName);
		}
	}
}
