using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class ButtonWidgetTests
	{
		static ButtonWidgetTests()
		{
			MonoApplication.Init();
		}

		private static void Pump()
		{
			for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
				Gtk.Application.RunIteration(false);
		}

		private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
		{
			if (widget is T) return (T)widget;
			var container = widget as Gtk.Container;
			return container == null ? null : container.Children.Select(Find<T>).FirstOrDefault(w => w != null);
		}

		// A left button event as GDK delivers it to the widget's window, at x (y 5).
		private static void Mouse(Gtk.Widget widget, Gdk.EventType type, double x)
		{
			var ev = (Gdk.EventButton)Gdk.EventHelper.New(type);
			Marshal.WriteIntPtr(ev.Handle, 8, widget.GdkWindow.Handle); // GdkEventButton.window (the event is not freed)
			Marshal.WriteInt64(ev.Handle, 24, BitConverter.DoubleToInt64Bits(x)); // GdkEventButton.x
			Marshal.WriteInt64(ev.Handle, 32, BitConverter.DoubleToInt64Bits(5)); // GdkEventButton.y
			Marshal.WriteInt32(ev.Handle, 52, 1); // GdkEventButton.button
			widget.ProcessEvent(ev);
		}

		// A press on a button whose release comes after the pointer has left it takes the click back
		// (the release raised Click wherever it came).
		[Fact]
		public void Button_ReleasedAwayFromIt_DoesNotClick()
		{
			var form = new MonoForm { Size = new Size(200, 100) };
			var button = new MonoButton { Text = "OK", Location = new Point(5, 5), Size = new Size(80, 25) };
			int clicks = 0;
			button.Click += (sender, e) => clicks++;
			form.Controls.Add(button);
			form.Show();
			Pump();
			try
			{
				var bin = (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
				var widget = Find<ButtonWidget>(bin);

				Mouse(widget, Gdk.EventType.ButtonPress, 10);
				Mouse(widget, Gdk.EventType.ButtonRelease, widget.Allocation.Width + 40);
				Assert.Equal(0, clicks);

				Mouse(widget, Gdk.EventType.ButtonPress, 10);
				Mouse(widget, Gdk.EventType.ButtonRelease, 10);
				Assert.Equal(1, clicks);
			}
			finally
			{
				form.Close();
				Pump();
			}
		}
	}
}
