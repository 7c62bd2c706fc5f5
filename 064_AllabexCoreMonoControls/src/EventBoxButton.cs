/*
 * A flat clickable button built on an event box that paints its own face with Cairo. Pointer enter
 * and leave switch State between Active and Normal. A press sets Prelight, and the release
 * restores Active or Normal, raising Clicked only when the release lands inside the allocation.
 * QueueDrawed is raised after every press and release. The expose handler reads State, Enabled,
 * Sensitive, BorderEdges and Pixbuf to choose the fill, gradient, edge lines and centred icon.
 */
using System;
using System.ComponentModel;
using Cairo;
using Gdk;
using Gtk;
using Rectangle = Gdk.Rectangle;

namespace Allabex.Core.MonoControls
{
	public class EventBoxButton : EventBox
	{
		/// <summary>
		/// Gdk colour components are on the 0 to 255 scale; the constructor puts these colours into
		/// the style background for the Normal and Active states.
		/// </summary>
		private readonly Gdk.Color DEFAULT_COLOR_NORMAL = new Gdk.Color(234, 242, 251);
		private readonly Gdk.Color DEFAULT_COLOR_ACTIVE = new Gdk.Color(255, 238, 193);

		/// <summary>
		/// Cairo colour components run from 0 to 1. Each group of four feeds one gradient in
		/// OnExposeEvent: ACTIVE for hover, PRESSED for Prelight, and DISABLED for the insensitive
		/// overlay.
		/// </summary>
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_1 = new Cairo.Color(1, 0.9, 0.85, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_2 = new Cairo.Color(1, 0.8, 0.5, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_3 = new Cairo.Color(1, 0.8, 0.4, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_ACTIVE_COLOR_4 = new Cairo.Color(1, 0.9, 0.8, 1);

		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_1 = new Cairo.Color(1, 0.84, 0.77, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_2 = new Cairo.Color(1, 0.63, 0.3, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_3 = new Cairo.Color(0.99, 0.56, 0.13, 1);
		private static readonly Cairo.Color RGB_LINEAR_GRADIENT_PRESSED_COLOR_4 = new Cairo.Color(0.89, 0.71, 0.53, 1);

        private static readonly Cairo.Color RGB_LINEAR_GRADIENT_DISABLED_COLOR_1 = new Cairo.Color(0.98, 0.98, 0.98, 1);
        private static readonly Cairo.Color RGB_LINEAR_GRADIENT_DISABLED_COLOR_2 = new Cairo.Color(0.93, 0.93, 0.93, 1);
        private static readonly Cairo.Color RGB_LINEAR_GRADIENT_DISABLED_COLOR_3 = new Cairo.Color(0.95, 0.94, 0.91, 1);
        private static readonly Cairo.Color RGB_LINEAR_GRADIENT_DISABLED_COLOR_4 = new Cairo.Color(0.97, 0.96, 0.89, 1);
		
		/// <summary>
		/// Only OnExposeEvent reads this, where false paints the grey disabled fill; it does not
		/// block clicks or state changes.
		/// </summary>
		private bool enabled = true;

		public EventBoxButton()
		{
			this.ModifyBg(StateType.Normal, DEFAULT_COLOR_NORMAL);
			this.ModifyBg(StateType.Active, DEFAULT_COLOR_ACTIVE);
			EnterNotifyEvent += HandleEnterNotifyEvent;
			LeaveNotifyEvent += HandleLeaveNotifyEvent;
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		[DefaultValue(BorderEdges.Left)]
		internal BorderEdges BorderEdges
		{
			get;
			set;
		}

		public Gdk.Pixbuf Pixbuf
		{
			get;
			set;
		}

		#region Events

		/// <summary>
		/// The event that occurs when the button is clicked.
		/// </summary>
		public event EventHandler Clicked;
		internal event EventHandler QueueDrawed;

		#endregion //Events

		#region Widget events handling

		private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
		{
			this.State = StateType.Active;
		}

		private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
		{
			this.State = StateType.Normal;
		}

		protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
		{
			// Prelight serves as the pressed look and is drawn with the PRESSED gradient.
			this.State = StateType.Prelight;
			if (QueueDrawed != null)
			{
				QueueDrawed(this, new EventArgs());
			}
			return base.OnButtonPressEvent(evnt);
		}

		protected override bool OnButtonReleaseEvent(Gdk.EventButton evnt)
		{

			// Release returns to the hover state before Clicked fires. Handlers therefore see
			// Active, and listeners on QueueDrawed are notified after the click handlers.
			// A release outside the widget returns to Normal and does not click.
			bool inside = evnt.X >= 0 && evnt.Y >= 0 && evnt.X < this.Allocation.Width && evnt.Y < this.Allocation.Height;
			this.State = inside ? StateType.Active : StateType.Normal;
			if (inside && Clicked != null)
			{
				Clicked(this, new EventArgs());
			}
			if (QueueDrawed != null)
			{
				QueueDrawed(this, new EventArgs());
			}

			return base.OnButtonReleaseEvent(evnt);
		}

		#endregion //Widget events handling

		protected override bool OnExposeEvent(Gdk.EventExpose evnt)
		{
				int w = this.Allocation.Width;
				int h = this.Allocation.Height;

				using (Context context = CairoHelper.Create(evnt.Window))
				{
					// The grey fill goes down first so that any state gradient below is painted
					// over it.
					if (!this.Enabled || !this.Sensitive)
					{
						context.Rectangle(0, 0, w, h);
						context.Color = new Cairo.Color(0.94, 0.94, 0.94, 1);
						context.Fill();
					}
					if (this.State == StateType.Active)
					{
						// The two stops at 0.6 give a hard break between the second and third
						// colours. With h = 20 the line runs from y 0 to 20: solid first colour
						// above y 4, a blend down to y 12, a sudden change there, then a blend to
						// the fourth colour at y 18.
						using (var g = new LinearGradient(0, 0, 0, h))
						{
							g.AddColorStop(0.2, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_1);
							g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_2);
							g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_3);
							g.AddColorStop(0.9, RGB_LINEAR_GRADIENT_ACTIVE_COLOR_4);
							// The hover fill is inset 2 pixels on the top and left and the pressed
							// fill 1, while both end at w - 1 and h - 1.
							context.Rectangle(2, 2, w - 3, h - 3);
							context.Pattern = g;
							context.Fill();
							DrawEdges(context, w, h);
						}
					}

					if (this.State == StateType.Prelight)
					{
						using (var g = new LinearGradient(0, 0, 0, h))
						{
                            g.AddColorStop(0.2, RGB_LINEAR_GRADIENT_PRESSED_COLOR_1);
                            g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_PRESSED_COLOR_2);
                            g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_PRESSED_COLOR_3);
                            g.AddColorStop(0.9, RGB_LINEAR_GRADIENT_PRESSED_COLOR_4);	
						
							context.Rectangle(1, 1, w - 2, h - 2);
							context.Pattern = g;
							context.Fill();
							DrawEdges(context, w, h);
						}
					}

                    if (!this.Sensitive)
                    {
                        // The disabled gradient covers only the three highlighted states; a Normal
                        // insensitive button keeps just the flat grey.
                        if (this.State == StateType.Active || this.State == StateType.Prelight ||
                            this.State == StateType.Selected)
                        {
                            using (var g = new LinearGradient(0, 0, 0, h))
                            {
                                g.AddColorStop(0.2, RGB_LINEAR_GRADIENT_DISABLED_COLOR_1);
                                g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_DISABLED_COLOR_2);
                                g.AddColorStop(0.6, RGB_LINEAR_GRADIENT_DISABLED_COLOR_3);
                                g.AddColorStop(0.9, RGB_LINEAR_GRADIENT_DISABLED_COLOR_4);

                                context.Rectangle(1, 1, w - 2, h - 2);
                                context.Pattern = g;
                                context.Fill();
                            }
                        }
					}
					

					if (this.Pixbuf != null)
					{
						// Integer division centres the icon, then shifts it one pixel up and left;
						// w = 24 with a 16-pixel icon gives x = 12 - 8 - 1 = 3.
						CairoHelper.SetSourcePixbuf(context, Pixbuf, w/2 - Pixbuf.Width/2 - 1, h/2 - Pixbuf.Height/2 - 1);
						context.Paint();
					}
				}
				// Returning true ends expose handling here; the base handler is never called.
				return true;
		}

		private void DrawEdges(Context context, int width, int height)
		{
			context.Antialias = Antialias.None;
			context.SetSourceRGB(171/255.0, 193/255.0, 222/255.0);
			context.LineWidth = 1;
			// Each flag is tested on its own bit, so any mix of edges can be drawn with the same
			// one-pixel blue-grey line.
			if ((BorderEdges & BorderEdges.Left) == BorderEdges.Left)
			{
				context.MoveTo(0, 0);
				context.LineTo(0, height);
				context.Stroke();
			}
			if ((BorderEdges & BorderEdges.Right) == BorderEdges.Right)
			{
				context.MoveTo(width, 0);
				context.LineTo(width, height);
				context.Stroke();
			}
			if ((BorderEdges & BorderEdges.Top) == BorderEdges.Top)
			{
				context.MoveTo(0, 0);
				context.LineTo(width, 0);
				context.Stroke();
			}
			if ((BorderEdges & BorderEdges.Bottom) == BorderEdges.Bottom)
			{
				// The bottom line sits 3 pixels above the allocation's lower edge, not on it.
				context.MoveTo(0, height - 3);
				context.LineTo(width, height - 3);
				context.Stroke();
			}
		}
	}
}
