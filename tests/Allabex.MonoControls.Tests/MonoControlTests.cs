/*
 * Drives a drag between two panels on a shown form and checks that the string given to DoDragDrop
 * reaches the target's DragOver and DragDrop handlers. The GTK drag is started by hand, and the
 * motion and drop signals are emitted straight on the target's inner widget, so no real pointer is
 * needed.
 */
using System.Drawing;
using System.Reflection;
using Allabex.Core.MonoControls;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MonoControlTests
	{
		static MonoControlTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// Runs at most 50 pending main-loop iterations, so a steady stream of events cannot hold
		/// the test up.
		/// </summary>
		private static void Pump()
		{
			for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
				Gtk.Application.RunIteration(false);
		}

		/// <summary>
		/// Reads the private Bin field, the GTK widget behind the control.
		/// </summary>
		private static Gtk.Widget BinOf(MonoControl control)
		{
			return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
		}

		// Data handed to DoDragDrop reaches the target's DragOver and DragDrop events.
		[Fact]
		public void DraggedData_ReachesTheDropTarget()
		{
			var form = new MonoForm { Size = new Size(200, 100) };
			var source = new MonoPanel { Location = new Point(5, 5), Size = new Size(50, 50) };
			var target = new MonoPanel { Location = new Point(100, 5), Size = new Size(50, 50), AllowDrop = true };
			object over = null, dropped = null;
			target.DragOver += (sender, e) => over = e.Data == null ? null : e.Data.GetData(typeof(string));
			target.DragDrop += (sender, e) => dropped = e.Data == null ? null : e.Data.GetData(typeof(string));
			form.Controls.Add(source);
			form.Controls.Add(target);
			form.Show();
			Pump();
			try
			{
				// Hands the data over before the GTK drag starts, because the handlers read it
				// when the signals fire.
				source.DoDragDrop("row 7", MonoDragDropEffects.Move);
				var targets = new Gtk.TargetList(new[] { new Gtk.TargetEntry("text/plain", Gtk.TargetFlags.App, 1) });
				Gdk.DragContext context = Gtk.Drag.Begin(BinOf(source), targets, Gdk.DragAction.Move, 1, null);
				var box = ((Gtk.Bin)BinOf(target)).Child;

				GLib.Signal.Emit(box, "drag-motion", context, 10, 10, 0u);
				GLib.Signal.Emit(box, "drag-drop", context, 10, 10, 0u);

				Assert.Equal("row 7", over);
				Assert.Equal("row 7", dropped);
			}
			finally
			{
				form.Close();
				Pump();
			}
		}
	}
}
