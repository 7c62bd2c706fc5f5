/*
 * Runs AppUpdate in schedule mode against a folder source whose only version has the same files as
 * the installed application. The GTK loop is pumped by hand so that events posted to the main
 * thread run, and the expected result is that no newer or changed files were found.
 */
using System;
using System.IO;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core.MonoControls.Threading;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.Updater.Tests
{
	public class ScheduledUpdateTests
	{
		// In the schedule mode the update starts when its schedule's time comes, checks the folder
		// source in the background and ends.
		[Fact]
		public void BySchedule_RunsTheUpdateWhenItsTimeComes()
		{
			MonoApplication.Init();
			// A GTK context, unlike the plain one the other tests set, routes UpdateEnd through
			// the main loop that the RunIteration calls below drain.
			GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
			Gtk.Application.RunIteration(false);
			using (var dir = new TempDir())
			using (var update = new AppUpdate())
			{
				dir.Write("source/App/1.0.0.0/App.exe", "same");
				update.AppInfo = new AppInfo(dir.Write("app/App.exe", "same")) { Version = "1.0.0.0" };
				update.UpdateSourceType = UpdateSourceType.FileServer;
				update.FileServer = new DirectoryInfo(Path.Combine(dir.Path, "source"));
				update.WorkingDir = dir.Path;
				update.Mode = UpdateMode2.BySchedule;
				update.Schedule = new IntervalSchedule(TimeSpan.FromSeconds(1));
				UpdateResult result = null;
				update.UpdateEnd += (s, e) => result = e.Result;
				update.StartUpdate();

				// The one-second schedule gets up to twenty seconds to fire; if time runs out,
				// result stays null and reading result.Code throws.
				DateTime until = DateTime.Now.AddSeconds(20);
				while (result == null && DateTime.Now < until)
					Gtk.Application.RunIteration(false);
				update.StopUpdate();
				Assert.Equal(UpdateResultCode.NoNewerOrChangedFiles, result.Code);
			}
		}
	}
}
