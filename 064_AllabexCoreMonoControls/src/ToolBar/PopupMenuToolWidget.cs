using System;
using Gdk;
using Gtk;
using Action = Gtk.Action;
using Cairo;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Popup menu tool widget.
	/// </summary>
	public class PopupMenuToolWidget : ToolWidget
	{
		/// <summary>
		/// The owner.
		/// </summary>
		private readonly ToolBase owner;

		/// <summary>
		/// The current time value.
		/// </summary>
		private const uint CURRENT_TIME = 0;

		/// <summary>
		/// The arrow style.
		/// </summary>
		private DropDownArrowStyle arrowStyle;

		/// <summary>
		/// The popup menu.
		/// </summary>
		private PopupMenu m_popupMenu;

		/// <summary>
		/// The tooltips.
		/// </summary>
		private Gtk.Tooltips tooltips;

		/// <summary>
		/// Set by a press and cleared by the first paint of the Active state, so that a press fires
		/// its events and opens the popup once, however often the pressed widget is repainted.
		/// </summary>
		private bool m_pressPending;

		/// <summary>
		/// Click event handler.
		/// </summary>		
		public new event System.EventHandler Click;

		/// <summary>
		/// Initializes a new instance of the <see cref="Allabex.Core.MonoControls.ToolBar.PopupMenuToolWidget"/> class.
		/// </summary>
		/// <param name="tool">
		/// A <see cref="PopupMenuTool"/>.
		/// </param>
		public PopupMenuToolWidget(ToolBase tool) : base(tool)
		{
			// Add event.
			AddEvents((int)EventMask.PointerMotionMask);

			// Set default size.
			SetSizeRequest(30, 22);

			owner = tool;
		}

		/// <summary>
		/// Gets or sets the arrow style.
		/// </summary>		
		public DropDownArrowStyle DropDownArrowStyle
		{
			get { return arrowStyle; }
			set { arrowStyle = value; }
		}

		protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
		{
			m_pressPending = true;
			return base.OnButtonPressEvent(evnt);
		}

		/// <summary>
		/// Raises the expose event event.
		/// </summary>
		/// <param name="evnt">
		/// A <see cref="Gdk.EventExpose"/>.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		protected override bool OnExposeEvent(Gdk.EventExpose evnt)
		{
			int x, y;
			ModifierType mods;

			// set tooltip text
			var tips = tooltips ?? (tooltips = new Gtk.Tooltips());
			tips.SetTip(this, owner.SharedProps.ToolTipText, null);

			// Allocation is the widget's current size; every rectangle below is measured from
			// these two values, so the drawing scales with the button.
			int w = Allocation.Width;
			int h = Allocation.Height;

			// In text-only mode the caption is shown through the child label and the button is
			// filled flat; otherwise the icon and arrow are painted and the label stays hidden.
			bool textOnly = this.Toolbar.Settings.ToolDisplayStyle == ToolDisplayStyle.TextOnlyAlways;

			if (textOnly && ! string.IsNullOrEmpty(Owner.SharedProps.Caption))
			{
				// Label.NoShowAll doubles as the "label is hidden" flag, so the label is shown
				// only once and not again on every expose.
				if (Label.NoShowAll)
				{
					// -1 drops the fixed width, letting the caption decide how wide the button is.
					WidthRequest = -1;
					Label.NoShowAll = false;
					Label.LabelProp = Owner.SharedProps.Caption;
					Label.ShowAll();
				}
			}
			else
			{
				if (! Label.NoShowAll)
				{
					// Back to the fixed 30-pixel width from the constructor once the label is
					// hidden.
					WidthRequest = 30;
					Label.HideAll();
					Label.NoShowAll = true;
				}
			}

			using (Cairo.Context context = Gdk.CairoHelper.Create(evnt.Window))
			{
				context.LineWidth = 1.0;
				// Antialiasing is off and caps are square so that one-pixel rectangles and the
				// arrow land on whole pixels.
				context.Antialias = Antialias.None;
				context.LineCap = LineCap.Square;
				context.LineJoin = LineJoin.Miter;

				switch (State)
				{
					case StateType.Normal:
					case StateType.Insensitive:
						if (! textOnly)
						{
							using (var gradient = new LinearGradient(0, 0, 0, h))
							{
								gradient.AddColorStop(0,
								                      new Cairo.Color(0.8627, 0.9215, 1));
							
								gradient.AddColorStop(1,
								                      new Cairo.Color(0.7254, 0.8392, 1));
							
								context.Rectangle(0, 0, w, h);
								context.Pattern = gradient;
								context.Fill();
							}
						}
						else
						{
							context.Color = new Cairo.Color(0.74, 0.85, 1);
							context.Rectangle(0d, 0d, w, h);
							context.Fill();
						}
						break;

					case StateType.Prelight:
						using (var gradient = new LinearGradient(0, 0, 0, h))
						{
							gradient.AddColorStop(0,
							                      new Cairo.Color(0.752, 0.654, 0.462));
							
							gradient.AddColorStop(1,
							                      new Cairo.Color(0.823, 0.8039, 0.713));
							
							context.Rectangle(0, 0, w, h);
							context.Pattern = gradient;
							context.Fill();
						}

						using (var gradient = new LinearGradient(0, 0, 0, h))
						{
							using (var gradient2 = new LinearGradient(0, 0, 0, h))
							{
								gradient2.AddColorStop(0,
								                       new Cairo.Color(1, 0.996, 0.9921));

								gradient2.AddColorStop(1,
								                       new Cairo.Color(1, 0.98823, 0.94509));
								
								gradient.AddColorStop(0,
								                      new Cairo.Color(1, 0.972, 0.874));

								gradient.AddColorStop(1,
								                      new Cairo.Color(1, 0.8509, 0.3536));

								// Only a Split arrow style paints two parts; text-only and
								// Standard fill the whole inner area with one highlight.
								if (textOnly)
								{
									context.Rectangle(1, 1, w - 2, h - 2);
									context.Pattern = gradient;
									context.Fill();
								}
								else
								{
									// The pointer position decides which of the two parts is
									// highlighted: the body or the 7-pixel strip along the right
									// edge.
									evnt.Window.GetPointer(out x, out y, out mods);

									if (this.DropDownArrowStyle == DropDownArrowStyle.Standard)
									{
										context.Rectangle(1, 1, w - 2, h - 2);
										context.Pattern = gradient;
										context.Fill();						
									}
									else
									{
										// Nothing is painted while the pointer is exactly on or
										// outside the border, for example at x == 0 or x == w.
										if (x > 0 && y > 0 && x < w && y < h)
										{
											// The arrow part covers x from w-7 up to w, so with w
											// = 30 any x below 23 counts as the body.
											if (x < w - 7)
											{
												context.Rectangle(1, 1, w - 2 - 8, h - 2);
												context.Pattern = gradient;
												context.Fill();						
						
												context.Rectangle(w - 8, 1, 7, h - 2);
												context.Pattern = gradient2;
												context.Fill();
											}
											else
											{
												context.Rectangle(w - 8, 1, 7, h - 2);
												context.Pattern = gradient;
												context.Fill();						
						
												context.Rectangle(1, 1, w - 2 - 8, h - 2);
												context.Pattern = gradient2;
												context.Fill();
											}
										}
									}
								}
							}
						}
						break;

					// Active is treated as a press: the first paint after a press also fires the tool
					// events and opens the drop-down; later repaints of the pressed widget only draw.
					case StateType.Active:
						bool pressed = m_pressPending;
						m_pressPending = false;
						if (textOnly)
						{
							using (var gradient = new LinearGradient(0, 0, 0, h))
							{
								gradient.AddColorStop(0,
								                      new Cairo.Color(0.752, 0.654, 0.462));

								gradient.AddColorStop(1,
								                      new Cairo.Color(0.823, 0.8039, 0.713));
								
								context.Rectangle(0, 0, w, h);
								context.Pattern = gradient;
								context.Fill();
							}

							using (var gradient = new LinearGradient(0, 0, 0, h))
							{
								gradient.AddColorStop(0,
								                      new Cairo.Color(0.545, 0.462, 0.329));

								gradient.AddColorStop(1,
								                      new Cairo.Color(0.756, 0.7137, 0.647));

								context.Rectangle(0, 0, w - 1, h - 1);
								context.Pattern = gradient;
								context.Fill();
							}

							using (var gradient = new LinearGradient(0, 0, 0, h))
							{
								gradient.AddColorStop(0,
								                      new Cairo.Color(1, 0.949, 0.9137));

								gradient.AddColorStop(0.49,
								                      new Cairo.Color(0.9882, 0.6666, 0.4313));
								
								gradient.AddColorStop(0.5,
								                      new Cairo.Color(0.9843, 0.549, 0.2352));
								
								gradient.AddColorStop(1,
								                      new Cairo.Color(0.9921, 0.7568, 0.4784));
								
								context.Rectangle(1, 1, w - 2, h - 2);
								context.Pattern = gradient;
								context.Fill();

								Gdk.Rectangle screenRect = GtkUtils.GetRectInScreen(this);

								// As in the other Active branches, the Before and After dropdown
								// events bracket PopUp.
								if (pressed)
								{
									Owner.ToolbarsManager.FireEvent(ToolbarEventIds.BeforeToolDropdown, new BeforeToolDropdownEventArgs(Owner, null));

									PopUp(evnt.Window, screenRect.X, screenRect.Y, Pixbuf, this.DropDownArrowStyle);

									Owner.ToolbarsManager.FireEvent(ToolbarEventIds.AfterToolDropdown, new ToolClickEventArgs(Owner));
								}
							}
						}
						else
						{
							// With a split arrow, a press on the body raises ToolClick and a press
							// on the arrow strip opens the list.
							if (this.DropDownArrowStyle != DropDownArrowStyle.Standard)
							{
								evnt.Window.GetPointer(out x, out y, out mods);

								if (x > 0 && y > 0 && x < w && y < h)
								{
									if (x < w - 7)
									{
										using (var gradient = new LinearGradient(0, 0, 0, h))
										{
											gradient.AddColorStop( 0, new Cairo.Color(0.752, 0.654, 0.462)); 
											gradient.AddColorStop( 1, new Cairo.Color(0.823, 0.8039, 0.713)); 
											context.Rectangle(0, 0, w, h);
											context.Pattern = gradient;	
											context.Fill();
										}
	
										using (var gradient = new LinearGradient(0, 0, 0, h))
										{
											gradient.AddColorStop( 0, new Cairo.Color(0.545, 0.462, 0.329));
											gradient.AddColorStop( 1, new Cairo.Color(0.756, 0.7137, 0.647));
											context.Rectangle(0, 0, w - 8, h);
											context.Pattern = gradient;								
											context.Fill();
										}
	
										using (var gradient = new LinearGradient(0, 0, 0, h))
										{
											gradient.AddColorStop( 0, new Cairo.Color(1, 0.949, 0.9137));
											gradient.AddColorStop( 0.49, new Cairo.Color(0.9882, 0.6666, 0.4313));
											gradient.AddColorStop( 0.5, new Cairo.Color(0.9843, 0.549, 0.2352));
											gradient.AddColorStop( 1, new Cairo.Color(0.9921, 0.7568, 0.4784));
											context.Rectangle(1, 1, w - 2 - 8, h - 2);
											context.Pattern = gradient;								
											context.Fill();

											// A body press only reports a click; no menu is
											// opened.
											if (pressed)
												Owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolClick, new ToolClickEventArgs(this.Owner));
										}
	
										using (var gradient = new LinearGradient(0, 0, 0, h))
										{
											gradient.AddColorStop( 0, new Cairo.Color(1, 0.996, 0.9921));
											gradient.AddColorStop( 1, new Cairo.Color(1, 0.98823, 0.94509));
											context.Rectangle(w - 8, 1, 7, h - 2);
											context.Pattern = gradient;	
											context.Fill();
										}
									}
									else
									{
										using (var gradient = new LinearGradient(0, 0, 0, h))
										{
											gradient.AddColorStop( 0, new Cairo.Color(1, 0.996, 0.9921));
											gradient.AddColorStop( 1, new Cairo.Color(1, 0.98823, 0.94509));
											context.Rectangle(w - 8, 1, 7, h - 2);
											context.Pattern = gradient;	
											context.Fill();

											Gdk.Rectangle screenRect = GtkUtils.GetRectInScreen(this);

											// The Before and After dropdown events bracket PopUp,
											// so handlers run before the list is built and after
											// the grab has been tried.
											if (pressed)
											{
												Owner.ToolbarsManager.FireEvent(ToolbarEventIds.BeforeToolDropdown, new BeforeToolDropdownEventArgs(Owner, null));

												PopUp(evnt.Window, screenRect.X, screenRect.Y, Pixbuf, this.DropDownArrowStyle);

												Owner.ToolbarsManager.FireEvent(ToolbarEventIds.AfterToolDropdown, new ToolClickEventArgs(Owner));
											}
										}
									}
								}
							}
							else
							{
								// Pop up			
								Gdk.Rectangle screenRect = GtkUtils.GetRectInScreen(this);

								if (pressed)
								{
									Owner.ToolbarsManager.FireEvent(ToolbarEventIds.BeforeToolDropdown, new BeforeToolDropdownEventArgs(Owner, null));

									PopUp(evnt.Window, screenRect.X, screenRect.Y, Pixbuf, this.DropDownArrowStyle);

									Owner.ToolbarsManager.FireEvent(ToolbarEventIds.AfterToolDropdown, new ToolClickEventArgs(Owner));
								}
							}
						}

						break;
				}
			
				// The icon path runs only when there is a Pixbuf and the mode is not text-only; in
				// every other case the caption text is drawn.
				if (Pixbuf != null && ! textOnly)
				{				
					Gdk.Pixbuf image = Pixbuf;

					if (! Sensitive)
					{
						// A grey copy is drawn while insensitive; the Pixbuf property keeps the
						// original icon.
						// convert Gdk.Pixbuf to System.Drawing.Bitmap
						using (System.Drawing.Image bitmap = ImageUtils.PixbufToImage(image, System.Drawing.Imaging.ImageFormat.Png))
						{
							// disable the bitmap
							ImageUtils.MakeGray(bitmap as System.Drawing.Bitmap);
							// convert disabled System.Drawing.Bitmap to Gdk.Pixbuf
							image = ImageUtils.ImageToPixbuf(bitmap, System.Drawing.Imaging.ImageFormat.Png);
						}
					}

					// The icon is centred and then shifted 4 pixels left to leave room for the
					// arrow; with w = 30 and a 16-pixel icon, x = 15 - 8 - 4 = 3.
					Gdk.CairoHelper.SetSourcePixbuf(
							context,
							image,
							w / 2 - Pixbuf.Width / 2 - 4,
							h / 2 - Pixbuf.Height / 2);

					context.Paint();
					if (image != Pixbuf)
						image.Dispose();

					// No arrow is drawn on a main menu bar.
					if (this.Toolbar != null && ! this.Toolbar.IsMainMenuBar)
						DrawExpander(context, w - 7, h / 2 - 2, new Cairo.Color(0.082, 0.2588, 0.545));
				}
				else
				{
					using (var layout = new Pango.Layout(this.CreatePangoContext()))
					{
						layout.Wrap = Pango.WrapMode.Word;
						layout.FontDescription = new Pango.FontDescription()
						{				
							Family = "Arial",
							Size = 8 * 1024,
							Weight = Pango.Weight.Normal
						};

						layout.Alignment = Pango.Alignment.Center;

						layout.SetText(Owner.SharedProps.Caption);

					    int textWidth, textHeight;

					    layout.GetPixelSize(out textWidth, out textHeight);

    					this.GdkWindow.DrawLayout(
    								 this.Style.TextGC(State),
    								 w / 2 - textWidth / 2,
    								 h / 2 - textHeight / 2, layout);
    				}
				}
			}
			return true;
		}

		/// <summary>
		/// Pops up the menu at the specified position.
		/// </summary>
		/// <param name="drawable">
		/// A <see cref="Gdk.Drawable"/>.
		/// </param>
		/// <param name="x">
		/// A <see cref="System.Int32"/>.
		/// </param>
		/// <param name="y">
		/// A <see cref="System.Int32"/>.
		/// </param>
		/// <param name="image">
		/// A <see cref="Gdk.Pixbuf"/>.
		/// </param>
		/// <param name="dropDownArrowStyle">
		/// A <see cref="DropDownArrowStyle"/>.
		/// </param>
		private void PopUp(Gdk.Drawable drawable, int x, int y, Gdk.Pixbuf image, DropDownArrowStyle dropDownArrowStyle)
		{
			// Each call builds a new popup; a popup left from an earlier call is destroyed first.
			if (m_popupMenu != null) m_popupMenu.Destroy();
			m_popupMenu = new PopupMenu(drawable, Allocation.Width);
			m_popupMenu.Icon = image;
			m_popupMenu.DropDownArrowStyle = dropDownArrowStyle;

			// Owner must be a PopupMenuTool here or the cast throws.
			foreach (ToolBase item in ((PopupMenuTool) Owner).Tools)
			{
				// A separator goes before any tool marked first in its group, including the very
				// first tool.
				if (item.InstanceProps.IsFirstInGroup) m_popupMenu.AddMenuItem(new SeparatorTool(""));
				
				m_popupMenu.AddMenuItem(item);
			}

			m_popupMenu.Move(x, y);				
				
			m_popupMenu.ButtonPressEvent += ToolWindowButtonPressEvent;

			m_popupMenu.ShowAll();
			m_popupMenu.Click += new System.EventHandler(m_popupMenu_Click);
			m_popupMenu.GrabFocus();

			// All input is routed to the popup so that a press anywhere reaches
			// ToolWindowButtonPressEvent and closes it.
			Gtk.Grab.Add(m_popupMenu);
			GrabStatus grabbed = Gdk.Pointer.Grab(m_popupMenu.GdkWindow, true,
			                                      EventMask.ButtonPressMask | EventMask.ButtonReleaseMask |
			                                      EventMask.PointerMotionMask, null, null, 0);
			// The pointer and the keyboard are both needed; if either grab fails the GTK grab is
			// released and the popup destroyed, leaving m_popupMenu null.
			if (grabbed == GrabStatus.Success) {
				grabbed = Gdk.Keyboard.Grab(m_popupMenu.GdkWindow, true, 0);
				if (grabbed != GrabStatus.Success) {
					Gtk.Grab.Remove(m_popupMenu);
					m_popupMenu.Destroy();
					m_popupMenu = null;
				}
			} else {
				Gtk.Grab.Remove(m_popupMenu);
				m_popupMenu.Destroy();
				m_popupMenu = null;
			}
		}

		/// <summary>
		/// m_popupMenu_Click the specified sender and e.
		/// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/>.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/>.
		/// </param>
		private void m_popupMenu_Click(object sender, System.EventArgs e)
		{
			if (m_popupMenu != null)
			{
				// Grabs are released before hiding so input returns to the application; the popup
				// is only hidden here, not destroyed, and is replaced on the next PopUp.
				Gtk.Grab.Remove(m_popupMenu);
				Gdk.Pointer.Ungrab(0);
				Gdk.Keyboard.Ungrab(0);
				m_popupMenu.Hide();
			}

			// Click is raised after the popup closes, with the popup as sender.
			if (Click != null) Click(sender, e);
		}

		/// <summary>
		/// Pops down.
		/// </summary>
		private void PopDown()
		{
			if (m_popupMenu != null)
			{
				Gtk.Grab.Remove(m_popupMenu);
				Gdk.Pointer.Ungrab(0);
				Gdk.Keyboard.Ungrab(0);
				// Unlike the click path, a press closes the popup for good and clears the field,
				// so later calls see no menu.
				m_popupMenu.Destroy();
				m_popupMenu = null;
			}
			if (Toolbar != null)
			{
				// Refresh toolbar to draw recently opened menus or tags.					
				Toolbar.Refresh();
			}
		}

		/// <summary>
		/// Toolwindow buttons the press event.
		/// </summary>
		/// <param name="o">
		/// A <see cref="System.Object"/>.
		/// </param>
		/// <param name="args">
		/// A <see cref="Gtk.ButtonPressEventArgs"/>.
		/// </param>
		private void ToolWindowButtonPressEvent(object o, ButtonPressEventArgs args)
		{
			if (m_popupMenu != null)
			{			
				PopDown();	
			}
		}

		/// <summary>
		/// Draws the expander.
		/// </summary>
		/// <param name="context">
		/// A <see cref="Cairo.Context"/>.
		/// </param>
		/// <param name="x">
		/// A <see cref="System.Int32"/>.
		/// </param>
		/// <param name="y">
		/// A <see cref="System.Int32"/>.
		/// </param>
		/// <param name="color">
		/// A <see cref="Cairo.Color"/>.
		/// </param>
		private static void DrawExpander(Cairo.Context context, int x, int y, Cairo.Color color)
		{
			context.LineWidth = 1.0;
			context.Antialias = Antialias.None;
			context.Color = color;
			context.LineCap = LineCap.Square;
			context.LineJoin = LineJoin.Miter;
			// Three strokes draw a small downward triangle: a 5-pixel top line, a 3-pixel line
			// below it and a centre line down to the tip.
			context.MoveTo(x, y);
			context.LineTo(x + 4, y);
			context.Stroke();
			
			context.MoveTo(x + 1, y + 1);
			context.LineTo(x + 3, y + 1);
			context.Stroke();
			
			context.MoveTo(x + 2, y);
			context.LineTo(x + 2, y + 2);
			context.Stroke();
		}
	}
}
