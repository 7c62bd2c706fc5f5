/*
 * Draws a button on an EventBox with Cairo and raises Clicked when it is pressed and released. The
 * pointer enter, leave, press and release handlers set the widget's GTK State to Normal, Prelight
 * or Active. OnExposeEvent reads that State to choose a background fill, then strokes a border
 * whose shape depends on ButtonStyle, then centres Text and then Pixbuf on top. A click fires only
 * when the release lands inside the Allocation, and PerformClick resets State to Normal before
 * calling subscribers. The appearance setters queue no redraw themselves, so new values appear at
 * the next expose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Gtk;
using Gdk;
using Cairo;
using Pango;
using Antialias = Cairo.Antialias;
using FillRule = Cairo.FillRule;
using Color = System.Drawing.Color;
using CairoColor = Cairo.Color;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls
{
	///\~english
	/// <summary>
	/// Represents a widget that is directly invocable by mouse clicks.
	/// </summary>
	///\~
    ///\~chinese
	/// <summary>
	/// 可以由鼠标单击直接调用的小部件。
	/// </summary>
	///\~
	public class ButtonWidget : EventBox
	{
		/// <summary>
		/// Raised by PerformClick, either after a release inside the widget or when PerformClick is
		/// called directly.
		/// </summary>
		public event EventHandler Clicked;

		/// <summary>
		/// The four stops of the Prelight (hover) gradient, as RGB in the 0 to 1 range; the next
		/// two groups of four serve Active and Insensitive.
		/// </summary>
		private readonly CairoColor m_rgbLinearGradientActiveColor1 = new CairoColor(0.99, 0.96, 0.81);
		private readonly CairoColor m_rgbLinearGradientActiveColor2 = new CairoColor(0.98, 0.9, 0.67);
		private readonly CairoColor m_rgbLinearGradientActiveColor3 = new CairoColor(1.0, 0.81, 0.29);
		private readonly CairoColor m_rgbLinearGradientActiveColor4 = new CairoColor(1.0, 0.89, 0.62);
		private readonly CairoColor m_rgbLinearGradientPressedColor1 = new CairoColor(1.0, 0.84, 0.77);
		private readonly CairoColor m_rgbLinearGradientPressedColor2 = new CairoColor(1.0, 0.63, 0.3);
		private readonly CairoColor m_rgbLinearGradientPressedColor3 = new CairoColor(0.99, 0.56, 0.13);
		private readonly CairoColor m_rgbLinearGradientPressedColor4 = new CairoColor(0.89, 0.71, 0.53);
		private readonly CairoColor m_rgbLinearGradientDisabledColor1 = new CairoColor(0.98, 0.98, 0.98);
		private readonly CairoColor m_rgbLinearGradientDisabledColor2 = new CairoColor(0.93, 0.93, 0.93);
		private readonly CairoColor m_rgbLinearGradientDisabledColor3 = new CairoColor(0.95, 0.94, 0.91);
		private readonly CairoColor m_rgbLinearGradientDisabledColor4 = new CairoColor(0.97, 0.96, 0.89);
 
		/// <summary>
		/// Converted to a Pango font description through WinFontToMonoFont on every expose.
		/// </summary>
		private System.Drawing.Font m_defaultButtonFont = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular);

		public ButtonWidget()
		{
			// These handlers only change State; OnExposeEvent turns that State into the look.
			EnterNotifyEvent += HandleEnterNotifyEvent;
			LeaveNotifyEvent += HandleLeaveNotifyEvent;
			ButtonPressEvent += HandleButtonPressEvent;
			ButtonReleaseEvent += HandleButtonReleaseEvent;
			// Needed so that GrabFocus in the press handler can actually take the focus.
			CanFocus = true;
		}

		public MonoUIElementButtonStyle ButtonStyle { get; set; }

		public String Text { get; set; }

		public System.Drawing.Font ButtonFont
		{
		    get{ return m_defaultButtonFont; }
			set{ m_defaultButtonFont = value; }
		}

		/// <summary>
		/// Only the Normal-state fill reads this: True or Default gives the gradient, any other
		/// value a flat colour.
		/// </summary>
		[DefaultValue(MonoDefaultableBoolean.True)]
		public MonoDefaultableBoolean UseOsThemes { get; set; }

		/// <summary>
		/// Only R, G and B are used and alpha is ignored; a default Color has all three at 0, which
		/// gives black text.
		/// </summary>
		public Color ForeColor { get; set; }

		public Gdk.Pixbuf Pixbuf { get; set; }


		public void PerformClick()
		{
			// Sets Normal rather than Prelight even if the pointer is still over the widget; hover
			// returns on the next enter event.
			State = StateType.Normal;
			if (Clicked!=null)
			{
				Clicked(this, new EventArgs());
			}
		}


		#region Helper Methods
		private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
		{
			State = StateType.Prelight;
		}

		private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
		{
			State = StateType.Normal;
		}

		/// <summary>
		/// A press takes the focus, as a button's does, so the control left is validated (and its
		/// bindings written) before the click.
		/// </summary>
		private void HandleButtonPressEvent(object o, ButtonPressEventArgs args)
		{
			GrabFocus();
			State = StateType.Active;
		}

		/// <summary>
		/// A release over the widget ends in PerformClick; a release away from it (the pointer left
		/// while pressed) only clears the Active state set on press.
		/// </summary>
		private void HandleButtonReleaseEvent(object o, ButtonReleaseEventArgs args)
		{
			// Event coordinates are relative to the widget's window, so with a width of 80, X =
			// 79.5 counts as inside and X = 80 does not.
			if (args.Event.X >= 0 && args.Event.Y >= 0 &&
			    args.Event.X < Allocation.Width && args.Event.Y < Allocation.Height)
			{
				PerformClick();
			}
			else
			{
				State = StateType.Normal;
			}
		}
		#endregion

		#region Overrides
		protected override bool OnExposeEvent(EventExpose evnt)
		{
			//Create a Cairo context for drawing the button
			using (Cairo.Context g = Gdk.CairoHelper.Create(evnt.Window))
			{
				int width = Allocation.Width;
				int height = Allocation.Height;

				//Create the background of the button depending on the button state
				switch(State)
				{
					//Normal State
					case StateType.Normal:

						using (LinearGradient lg2 = new LinearGradient(0,0,0,height))
						{
							// Outside these four stops the gradient pads with its end colours.
							if (UseOsThemes == MonoDefaultableBoolean.True || UseOsThemes == MonoDefaultableBoolean.Default)
							{
								lg2.AddColorStop(0.1, new CairoColor(0.9, 0.9, 0.98));
								lg2.AddColorStop(0.5, new CairoColor(0.74, 0.82, 0.92));
								lg2.AddColorStop(0.6, new CairoColor(0.8, 0.81, 0.92));
								lg2.AddColorStop(0.8, new CairoColor(0.82, 0.88, 0.97));
								g.Pattern = lg2;
							}
							else
							{
								g.Color = new CairoColor(0.85, 0.91, 0.96);
							}
						
							// Inset by 2 pixels on each side so the fill stays clear of the
							// border; an 80x24 button fills x 2 to 78 and y 2 to 22.
							g.Rectangle(2,2,width-4,height-4);
							g.Fill();
						}
						break;

					//Prelight State (this means the pointer is hovering over the button)
					case StateType.Prelight:
						using (LinearGradient lg3 = new LinearGradient(0,0,0,height))
						{
							lg3.AddColorStop(0.2,m_rgbLinearGradientActiveColor1);
							lg3.AddColorStop(0.4,m_rgbLinearGradientActiveColor2);
							lg3.AddColorStop(0.5,m_rgbLinearGradientActiveColor3);
							lg3.AddColorStop(0.9,m_rgbLinearGradientActiveColor4);
							
							//Make thefill area larger than the border
							g.Rectangle(1,1,width-1,height-1);
							// This fill starts at 1 and is width-1 wide, so it runs to the far
							// edge and under the border.
							g.Pattern = lg3;
							g.Fill();
						}
						break;

					//Pressed State (this means the pointer is over the button and the left mouse buttin is down)
					case StateType.Active:
						using (LinearGradient lg4 = new LinearGradient(0,0,0,height))
						{
							lg4.AddColorStop(0.2,m_rgbLinearGradientPressedColor1);
							lg4.AddColorStop(0.6,m_rgbLinearGradientPressedColor2);
							// Two stops at the same offset 0.6 give a hard change of colour there
							// instead of a blend.
							lg4.AddColorStop(0.6,m_rgbLinearGradientPressedColor3);
							lg4.AddColorStop(0.9,m_rgbLinearGradientPressedColor4);
							
							// Only the four states handled here are filled; any other State paints
							// no background.
							g.Rectangle(2,2,width-1,height-1);
							g.Pattern = lg4;
							g.Fill();
						}
						break;

					//Disabled State
					case StateType.Insensitive:
						using (LinearGradient lg5 = new LinearGradient(0,0,0,height))
						{
							lg5.AddColorStop(0.2,m_rgbLinearGradientDisabledColor1);
							lg5.AddColorStop(0.6,m_rgbLinearGradientDisabledColor2);
							lg5.AddColorStop(0.6,m_rgbLinearGradientDisabledColor3);
							lg5.AddColorStop(0.9,m_rgbLinearGradientDisabledColor4);
							
							g.Rectangle(2,2,width-1,height-1);
							g.Pattern = lg5;
							g.Fill();
						}
						break;
				}

			
				//If button style is set to Office2007RibbonButton, then the shape the border is drawn differently than the standard
				//button's border
				if (ButtonStyle != MonoUIElementButtonStyle.Office2007RibbonButton)
				{

					// The border turns grey when the widget or any ancestor is insensitive, even
					// if State itself is not Insensitive.
					if(!Sensitive || State == StateType.Insensitive)
					{
						g.SetSourceRGB (169.0/255, 169.0/255, 169.0/255);
					}
					else
					{
						g.SetSourceRGB (171.0/255, 193.0/255, 222.0/255);
					}
					// With antialiasing off, the 1-pixel lines are not spread across neighbouring
					// pixels.
					g.Antialias = Antialias.None;
					g.LineWidth = 1;
					
					// Traces the outline relative to CairoUtil.ZeroPoint with each corner cut by a
					// one-pixel step; the top-left goes from (0,1) to (1,1) to (1,0).
					g.NewPath();

					//Top left corner
					g.MoveTo(CairoUtil.ZeroPoint.X,CairoUtil.ZeroPoint.Y + 1);
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y + 1);
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y);
					
					//Top border
					g.LineTo(CairoUtil.ZeroPoint.X + width - 2,CairoUtil.ZeroPoint.Y);
					
					//Top right corner
					g.LineTo(CairoUtil.ZeroPoint.X + width - 2,CairoUtil.ZeroPoint.Y+1);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y+1);
					
					//Right border
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + height - 2);
					
					//Bottom right corner
					g.LineTo(CairoUtil.ZeroPoint.X + width - 2,CairoUtil.ZeroPoint.Y + height - 2);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 2,CairoUtil.ZeroPoint.Y + height - 1);
					
					//Bottom border
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y + height - 1);
					
					//Bottom left border
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y + height - 2);
					g.LineTo(CairoUtil.ZeroPoint.X,CairoUtil.ZeroPoint.Y + height - 2);
					g.ClosePath();
					g.Stroke();
				}
				else
				{
					if(!Sensitive || State == StateType.Insensitive)
					{
						g.SetSourceRGB (169.0/255, 169.0/255, 169.0/255);
					}
					else
					{
						g.SetSourceRGB (171.0/255, 193.0/255, 222.0/255);
					}
					g.Antialias = Antialias.None;
					g.LineWidth = 1;
					
					// The ribbon outline has square corners; the repeated points add no visible
					// segments.
					g.NewPath();
					
					//Top border
					g.MoveTo(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y);
					g.LineTo(CairoUtil.ZeroPoint.X,CairoUtil.ZeroPoint.Y);
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y);
					
					//Right border
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + 1);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + 1);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + height - 1);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + height - 1);
					g.LineTo(CairoUtil.ZeroPoint.X + width - 1,CairoUtil.ZeroPoint.Y + height - 1);
					
					//Bottom border
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y + height - 1);
					g.LineTo(CairoUtil.ZeroPoint.X + 1,CairoUtil.ZeroPoint.Y + height - 1);
					g.LineTo(CairoUtil.ZeroPoint.X,CairoUtil.ZeroPoint.Y + height - 1);
					g.ClosePath();
					g.Stroke();
					
				}
				//Draw the text on the button
				if (!String.IsNullOrEmpty(Text))
				{
					// Word wrap and centre alignment affect only multi-line text, because no
					// layout width is set.
					using (var layout = new Pango.Layout(CreatePangoContext()) {
							                 Wrap = Pango.WrapMode.Word,
							                 FontDescription = new FontDescription(),
							                 Alignment = Pango.Alignment.Center})
					{
							layout.FontDescription = ButtonFont.WinFontToMonoFont();
							layout.SetText(Text);
				
							int w,h;
							// The measured pixel size centres the text: width 80 and w = 30 give x
							// = 40 - 15 = 25, using integer division.
							layout.GetPixelSize(out w, out h);
				
							if(!Sensitive || State == StateType.Insensitive)
							{
								g.SetSourceRGB (169.0/255, 169.0/255, 169.0/255);
							}
							else
							{
								// Gives the text a solid colour; the source is set after measuring
								// because measuring does not draw.
								g.SetSourceRGB (ForeColor.R/255.0, ForeColor.G/255.0, ForeColor.B/255.0);
							}
							g.MoveTo(width/2 - w/2,height/2 - h/2);
						
							Pango.CairoHelper.ShowLayout(g, layout);
					}

				}
				
				//Draw an image on the button
				if (Pixbuf != null)
				{
					// Places the image's top-left corner so that the image is centred; it is
					// painted after the text and covers it where they overlap.
					Gdk.CairoHelper.SetSourcePixbuf(g, Pixbuf,width/2 - Pixbuf.Width/2,height /2 - Pixbuf.Height/2);
					g.Paint ();
				}
			}
			// Returning true marks the expose as handled, so the default handler does not draw
			// over the button.
			return true;

		}
#endregion

	}
}
