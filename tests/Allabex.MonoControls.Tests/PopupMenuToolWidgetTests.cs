/*
 * Builds a form with a top dock area holding a toolbar with one popup menu tool. It then feeds the
 * tool's widget a single synthetic button press, repaints the widget and counts
 * BeforeToolDropdown. One press must open the menu exactly once, even though the widget is drawn
 * again. The widget, its press handler and PopDown are private, so they are reached by reflection.
 */
using System;
using System.Drawing;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class PopupMenuToolWidgetTests
	{
		static PopupMenuToolWidgetTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// Runs at most 50 pending iterations, so a busy event loop cannot stall the test.
		/// </summary>
		private static void Pump()
		{
			for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
				Gtk.Application.RunIteration(false);
		}

		// A press opens the popup once, however often the pressed button is repainted.
		[Fact]
		public void Press_RepaintedTwice_DropsDownOnce()
		{
			var form = new MonoForm { Size = new Size(300, 200) };
			var manager = new ToolbarsManager();
			var top = new ToolbarsDockArea { DockedPosition = DockedPosition.Top, ToolbarsManager = manager };
			var toolbar = new Toolbar("main");
			var popup = new PopupMenuTool("popup");
			toolbar.Tools.AddRange(new ToolBase[] { popup });
			manager.Toolbars.Add(toolbar);
			form.Controls.Add(top);
			form.Show();
			Pump();
			int drops = 0;
			popup.BeforeToolDropdown += (sender, e) => drops++;
			var flags = BindingFlags.NonPublic | BindingFlags.Instance;
			var widget = (PopupMenuToolWidget)typeof(ToolBase).GetProperty("Widget", flags).GetValue(popup);

			var press = new Gdk.EventButton(Gdk.EventHelper.New(Gdk.EventType.ButtonPress).Handle);
			typeof(PopupMenuToolWidget).GetMethod("OnButtonPressEvent", flags).Invoke(widget, new object[] { press });
			Pump();
			widget.QueueDraw();
			Pump();

			Assert.Equal(1, drops);
			// Closes the popup before the form so that no menu window outlives the test.
			typeof(PopupMenuToolWidget).GetMethod("PopDown", flags).Invoke(widget, null);
			form.Close();
			Pump();
		}
	}
}
