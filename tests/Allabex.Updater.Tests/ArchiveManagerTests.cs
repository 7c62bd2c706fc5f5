using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.Updater.Tests
{
	public class ArchiveManagerTests
	{
		// The archive manager («Архив версий...») lists the versions kept in Update/Archive beside the
		// program's settings and runs the one chosen (it failed to open: mended).
		[Fact]
		public void ArchiveManager_ListsTheKeptVersionsAndRunsTheChosenOne()
		{
			MonoApplication.Init();
			GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
			using (var dir = new TempDir())
			{
				string marker = Path.Combine(dir.Path, "ran");
				string exe = dir.Write(Path.Combine(AppUpdateConstants.ArchiveFolderName, "1.0.0.0", Path.GetFileName(AppHostInfo.ExecutableFile)), "#!/bin/sh\ntouch '" + marker + "'\n");
				Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
				var appInfo = new AppInfo(Path.Combine(dir.Path, "App.exe")) { AppConfigFilePath = Path.Combine(dir.Path, "App.exe.config") };
				using (var form = new FormArchiveManager(appInfo, null))
				{
					form.Show();
					var grid = (MonoGridControl)Field(form, "gridArchive");
					Assert.Equal("1.0.0.0", Assert.Single(grid.Rows.Cast<MonoGridRow>()).GetCellValue("Name"));
					grid.ActiveRow = grid.Rows[0];
					((MonoButton)Field(form, "btnRun")).PerformClick();

					DateTime until = DateTime.Now.AddSeconds(10);
					while (!File.Exists(marker) && DateTime.Now < until)
						Gtk.Application.RunIteration(false);
					Assert.True(File.Exists(marker));
				}
			}
		}

		private static object Field(object form, string name)
		{
			return typeof(FormArchiveManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}
	}
}
