using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Controls;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.Core.MonoControls.Threading;
using Allabex.WCF.Common;
using System.ServiceModel;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.Updater.Tests
{
	public class FormUpdateTests
	{
		/// <summary>
		/// Subclassing gives access to the window's protected controls without reflection.
		/// </summary>
		private class Form : FormUpdate
		{
			public string Protocol { get { return rtbProtocol.Text; } }
			public string NewVersion { get { return lblNewVersion.Text; } }
			public bool CanUpdate { get { return btnUpdate.Enabled; } }
		}

		[Fact]
		public void FormUpdate_FindsTheNewVersionOfAFolderSourceAndOffersIt()
		{
			MonoApplication.Init();
			GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
			// The context learns its UI thread when the main loop runs its queued call, which events left by
			// earlier tests may delay past the first pass; until then it refuses work.
			do Gtk.Application.RunIteration(false); while (Gtk.Application.EventsPending());
			using (var dir = new TempDir())
			using (var form = new Form())
			{
				// The source is laid out as application/version/files, and the folder App matches
				// the Alias below.
				dir.Write("source/App/1.2.0.0/App.exe", "new");
				dir.Write("app/App.exe", "old");
				var p = new UpdateParams
				{
					Mode = UpdateMode2.Manual,
					AppInfo = new AppInfo(Path.Combine(dir.Path, "app", "App.exe")) { Version = "1.1.0.0", Alias = "App" },
					UpdateSourceType = UpdateSourceType.FileServer,
					DirectoryConnectionParams = new DirectoryInfo(Path.Combine(dir.Path, "source")),
					WorkingDir = dir.Path,
					TempDir = Path.Combine(dir.Path, "tmp"),
					FileDownloadMode = TransferMode.Buffered,
					AppVersionComparer = new BaseAppVersionComparer(),
				};
				form.SetUpdateParams(p);
				form.BeginUpdate();

				DateTime until = DateTime.Now.AddSeconds(60);
				// the button opens when the check ends, also when it fails (then «Повторить»)
				while (!form.CanUpdate && DateTime.Now < until)
					Gtk.Application.RunIteration(false);

				// The protocol is passed as the failure message, so a failed check shows the
				// window's log.
				Assert.True(form.CanUpdate, form.Protocol);
				Assert.True("1.2.0.0" == form.NewVersion, form.Protocol);
				Assert.Contains("Нажмите кнопку <Обновить>", form.Protocol);
			}
		}

		[Fact]
		public void Protocol_ShowsEachMessageInItsOwnColor()
		{
			MonoApplication.Init();
			var protocol = new RichTextBoxExt();
			protocol.Write("ok ", Color.Black);
			protocol.Write("error", Color.Red);

			// m_textView is private to RichTextBox and is read by reflection.
			var view = (Gtk.TextView)typeof(Allabex.Core.MonoControls.RichTextBox.RichTextBox).GetField("m_textView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(protocol);
			// Returns the red part of the last foreground colour tag at an offset; GDK colours use
			// 16-bit channels, so pure red is 0xFFFF.
			Func<int, int> red = offset => view.Buffer.GetIterAtOffset(offset).Tags.Where(t => t.ForegroundSet).Select(t => (int)t.ForegroundGdk.Red).LastOrDefault();

			Assert.Equal("ok error", protocol.Text);
			// Offset 1 falls in "ok " (black) and offset 5 falls in "error" (red).
			Assert.Equal(0, red(1));
			Assert.Equal(0xFFFF, red(5));
		}
	}
}
