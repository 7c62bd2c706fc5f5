/*
 * Paints a 22×22 toolbar button with Cairo. The background gradient depends on the widget's GTK
 * state, and the owner's Pixbuf is then centred on top, grayed when the widget is insensitive. The
 * owning tool is kept so its SharedProps tooltip text can be read on every expose.
 */
using System.ComponentModel;
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls.ToolBar
{
	public class ButtonToolWidget : ToolWidget
	{
		private readonly ToolBase tool;
		private bool _enabled;

		public ButtonToolWidget(ToolBase owner)
			: base(owner)
		{
			// Default requested size is 22 by 22 pixels. ToolBase replaces the width with
			// SharedProps.Width when that property changes.
			SetSizeRequest(22, 22);
			tool = owner;
		}

		/// <summary>
		/// Set from SharedProps.Enabled by ToolBase when the enabled property changes.
		/// </summary>
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		protected override bool OnExposeEvent(EventExpose evnt)
		{
			// The tip is applied again on each expose, so a changed ToolTipText appears after the
			// next redraw.
			var tip = new Tooltips();
			tip.SetTip(this, tool.SharedProps.ToolTipText, null);

			var allocation = Allocation;
			var allocWidth = allocation.Width;
			var allocHeight = allocation.Height;

			using (var context = CairoHelper.Create(evnt.Window))
			{
				switch (State)
				{
					// Normal and Insensitive share one plain light-blue vertical gradient over the
					// whole allocation.
					case StateType.Normal:
					case StateType.Insensitive:
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(0.8627, 0.9215, 1));
							lg.AddColorStop(1, new Cairo.Color(0.7254, 0.8392, 1));
							context.Rectangle(0, 0, allocWidth, allocHeight);
							context.Pattern = lg;
							context.Fill();
						}
						break;
					// Three fills, each inset one pixel more than the last (0, 1, 2), draw a
					// two-tone border around a lighter face.
					case StateType.Prelight:
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(0.752, 0.654, 0.462));
							lg.AddColorStop(1, new Cairo.Color(0.823, 0.8039, 0.713));
							context.Rectangle(0, 0, allocWidth, allocHeight);
							context.Pattern = lg;
							context.Fill();
						}
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(1, 0.992, 0.972));
							lg.AddColorStop(1, new Cairo.Color(1, 0.972, 0.874));
							context.Rectangle(1, 1, allocWidth - 2, allocHeight - 2);
							context.Pattern = lg;
							context.Fill();
						}
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(1, 0.972, 0.874));
							lg.AddColorStop(1, new Cairo.Color(1, 0.898, 0.5529));
							context.Rectangle(2, 2, allocWidth - 4, allocHeight - 4);
							context.Pattern = lg;
							context.Fill();
						}
						break;
					case StateType.Active:
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(0.545, 0.462, 0.329));
							lg.AddColorStop(1, new Cairo.Color(0.756, 0.7137, 0.647));
							context.Rectangle(0, 0, allocWidth, allocHeight);
							context.Pattern = lg;
							context.Fill();
						}
						// The stops at 0.49 and 0.50 make a hard colour step halfway down,
						// splitting the pressed face into two bands inside a one-pixel darker
						// border.
						using (var lg = new Cairo.LinearGradient(0, 0, 0, allocHeight))
						{
							lg.AddColorStop(0, new Cairo.Color(1, 0.949, 0.9137));
							lg.AddColorStop(0.49, new Cairo.Color(0.9882, 0.6666, 0.4313));
							lg.AddColorStop(0.50, new Cairo.Color(0.9843, 0.549, 0.2352));
							lg.AddColorStop(1, new Cairo.Color(0.9921, 0.7568, 0.4784));
							context.Rectangle(1, 1, allocWidth - 2, allocHeight - 2);
							context.Pattern = lg;
							context.Fill();
						}
						break;
				}

				// DRAW ICON
				if (Pixbuf != null)
				{
					var icon = Pixbuf;
					// An insensitive icon takes a PNG round trip through System.Drawing so
					// MakeGray can run on a Bitmap. The result is a new Pixbuf.
					if (!Sensitive)
					{
						var image = icon.PixbufToImage(System.Drawing.Imaging.ImageFormat.Png);
						var bitMap = image as System.Drawing.Bitmap;
						bitMap.MakeGray();

						icon = image.ImageToPixbuf(System.Drawing.Imaging.ImageFormat.Png);
						image.Dispose();
					}
					// Centring uses integer division. A 22-pixel allocation and a 16-pixel icon
					// give 11 - 8 = 3 on each axis, and an odd leftover pixel falls to the right
					// or bottom.
					CairoHelper.SetSourcePixbuf(context, icon, (allocWidth / 2 - icon.Width / 2), (allocHeight / 2 - icon.Height / 2));
					context.Paint();
					// Only the grayed copy is disposed. When sensitive, icon is the widget's own
					// Pixbuf and must stay alive for later exposes.
					if (!Sensitive)
						icon.Dispose();
				}
			}

			// Returning true marks the expose event as handled, so no further handlers run for it.
			return true;
		}
	}
}
