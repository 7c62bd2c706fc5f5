namespace Allabex.Core.MonoControls.Utils
{
	public static class MouseUtils
	{
		/// <summary>
		/// The GDK button event as mouse event data: buttons 1, 2 and 3 are left, middle and
		/// right; a double press counts two clicks.
		/// </summary>
		public static MonoMouseEventArgs ToMonoMouseEventArgs(Gtk.ButtonPressEventArgs args)
		{
			return Convert(args.Event);
		}

		public static MonoMouseEventArgs ToMonoMouseEventArgs(Gtk.ButtonReleaseEventArgs args)
		{
			return Convert(args.Event);
		}

		private static MonoMouseEventArgs Convert(Gdk.EventButton e)
		{
			MonoMouseButtons button;
			switch (e.Button)
			{
				case 1:
					button = MonoMouseButtons.Left;
					break;
				case 2:
					button = MonoMouseButtons.Middle;
					break;
				case 3:
					button = MonoMouseButtons.Right;
					break;
				default:
					button = MonoMouseButtons.None;
					break;
			}

			int clicks = e.Type == Gdk.EventType.TwoButtonPress ? 2 : e.Type == Gdk.EventType.ThreeButtonPress ? 3 : 1;
			return new MonoMouseEventArgs(button, clicks, (int)e.X, (int)e.Y, 0);
		}
	}
}
