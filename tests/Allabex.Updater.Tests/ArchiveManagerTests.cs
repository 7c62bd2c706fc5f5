/*
 * UI tests of FormArchiveManager on GTK. Each test initialises the toolkit and the main-thread
 * synchronization context. It lays version folders in the archive folder of a TempDir and opens
 * the form with an AppInfo whose program and config paths are in that folder. Private controls are
 * then reached by reflection. Running a version is checked by pumping GTK until a marker file
 * appears. Deleting answers the confirmation dialog from a timer, since the dialog holds the click
 * until it is answered.
 */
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
			// The form's background work posts back through this context, so it must be set before
			// the form is made.
			GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
			using (var dir = new TempDir())
			{
				string marker = Path.Combine(dir.Path, "ran");
				string exe = dir.Write(Path.Combine(AppUpdateConstants.ArchiveFolderName, "1.0.0.0", Path.GetFileName(AppHostInfo.ExecutableFile)), "#!/bin/sh\ntouch '" + marker + "'\n");
				// The script needs the execute bit to be started as a program.
				Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
				var appInfo = new AppInfo(Path.Combine(dir.Path, "App.exe")) { AppConfigFilePath = Path.Combine(dir.Path, "App.exe.config") };
				using (var form = new FormArchiveManager(appInfo, null))
				{
					form.Show();
					var grid = (MonoGridControl)Field(form, "gridArchive");
					// Exactly one row, for the one archived version.
					Assert.Equal("1.0.0.0", Assert.Single(grid.Rows.Cast<MonoGridRow>()).GetCellValue("Name"));
					grid.ActiveRow = grid.Rows[0];
					((MonoButton)Field(form, "btnRun")).PerformClick();

					// Starting the version completes through the main loop, so the loop is pumped
					// for up to 10 seconds until the marker appears.
					DateTime until = DateTime.Now.AddSeconds(10);
					while (!File.Exists(marker) && DateTime.Now < until)
						Gtk.Application.RunIteration(false);
					Assert.True(File.Exists(marker));
				}
			}
		}

		// «Удалить» answered «Да» deletes the chosen version's folder, and its row leaves the list (it stayed until the window was opened again: mended).
		[Fact]
		public void ArchiveManager_DeletedVersionLeavesTheList()
		{
			MonoApplication.Init();
			GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
			using (var dir = new TempDir())
			{
				foreach (string version in new[] { "1.0.0.0", "1.1.0.0" })
					dir.Write(Path.Combine(AppUpdateConstants.ArchiveFolderName, version, Path.GetFileName(AppHostInfo.ExecutableFile)), version);
				var appInfo = new AppInfo(Path.Combine(dir.Path, "App.exe")) { AppConfigFilePath = Path.Combine(dir.Path, "App.exe.config") };
				using (var form = new FormArchiveManager(appInfo, null))
				{
					form.Show();
					var grid = (MonoGridControl)Field(form, "gridArchive");
					grid.ActiveRow = grid.Rows[1];
					// Every 200 ms the timer looks for the visible «Внимание!» dialog. It returns
					// true to keep polling until the dialog exists, then answers it and returns
					// false to stop.
					GLib.Timeout.Add(200, () =>
					{
						var box = Gtk.Window.ListToplevels().OfType<Gtk.Dialog>().FirstOrDefault(w => w.Visible && w.Title == "Внимание!");
						if (box == null)
							return true;
						box.Respond(6); // «Да»
						return false;
					});
					((MonoButton)Field(form, "btnDelete")).PerformClick();

					// The click returns only after the answered dialog, so the folder is already
					// gone here.
					Assert.False(Directory.Exists(Path.Combine(dir.Path, AppUpdateConstants.ArchiveFolderName, "1.0.0.0")));
					Assert.Equal(new[] { "1.1.0.0" }, grid.Rows.Cast<MonoGridRow>().Select(r => (string)r.GetCellValue("Name")));
				}
			}
		}

		private static object Field(object form, string name)
		{
			// Private fields are looked up by name, so these tests depend on the form's field
			// names.
			return typeof(FormArchiveManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}
	}
}
