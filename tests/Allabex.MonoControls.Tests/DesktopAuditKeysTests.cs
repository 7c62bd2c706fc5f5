using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class DesktopAuditKeysTests
	{
		static DesktopAuditKeysTests()
		{
			MonoApplication.Init();
		}

		private static Gtk.Widget BinOf(MonoControl control)
		{
			return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
		}

		private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
		{
			if (widget is T) return (T)widget;
			var container = widget as Gtk.Container;
			return container == null ? null : container.Children.Select(Find<T>).FirstOrDefault(w => w != null);
		}

		// A key press as GDK delivers it to the focused entry's window (hardware keycode 0: the key symbol decides).
		private static void Press(Gtk.Widget widget, Gdk.Key key)
		{
			var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
			Marshal.WriteIntPtr(ev.Handle, 8, widget.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
			Marshal.WriteInt32(ev.Handle, 28, (int)key); // GdkEventKey.keyval
			widget.ProcessEvent(ev);
		}

		// TestView's spinner: the arrow keys in its text box step the value.
		[Fact]
		public void SpinnerStepsWithArrowKeys()
		{
			var spinner = new MonoNumericUpDown { Maximum = 10, Value = 5 };
			var window = new Gtk.Window("spin");
			window.Add(BinOf(spinner));
			window.ShowAll();
			var entry = Find<BorderlessEntry>(BinOf(spinner));

			Press(entry, Gdk.Key.Up);
			Press(entry, Gdk.Key.Up);
			Press(entry, Gdk.Key.Down);

			Assert.Equal(6m, spinner.Value);
			window.Destroy();
		}

		// Keys are the codes the handlers compare: letters and digits are runs, modifiers are bits.
		[Fact]
		public void GdkKeysBecomeVirtualKeyCodes()
		{
			Assert.Equal(MonoKeys.Up, MonoKeysConverter.FromKeyval((uint)Gdk.Key.Up, 0));
			Assert.Equal(MonoKeys.C | MonoKeys.Control, MonoKeysConverter.FromKeyval((uint)Gdk.Key.c, Gdk.ModifierType.ControlMask));
			Assert.Equal(MonoKeys.D0 + 7, MonoKeysConverter.FromKeyval((uint)Gdk.Key.Key_7, 0));
			Assert.Equal(MonoKeys.Tab | MonoKeys.Shift, MonoKeysConverter.FromKeyval((uint)Gdk.Key.ISO_Left_Tab, Gdk.ModifierType.ShiftMask));
		}

		// A label without its own colour in a group box takes the box's colour instead of black.
		[Fact]
		public void LabelInGroupBoxTakesTheBoxColour()
		{
			var box = new MonoGroupBox();
			var label = new MonoLabel { Text = "Кому:" };
			box.Controls.Add(label);
			box.BackColor = Color.FromArgb(10, 120, 200);

			var window = new Gtk.Window("box");
			window.Add(BinOf(box));
			window.ShowAll();

			var bg = (Gtk.Widget)BinOf(label).GetType().GetProperty("EventBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BinOf(label), null);
			var colour = bg.Style.Background(Gtk.StateType.Normal);
			window.Destroy();
			Assert.Equal(new[] { 10, 120, 200 }, new[] { colour.Red >> 8, colour.Green >> 8, colour.Blue >> 8 });
		}
	}
}
