/*
 * A desktop tile widget that can be dragged to other widgets, shows hover and selected states, and
 * paints an image with a caption under it. Each size allocation rebuilds a rounded one-bit mask
 * used as both the visible and the clickable shape of its window. Each expose fills white, draws a
 * gradient and a corner-notched border for the Selected or Active state, then centres the image
 * and the wrapped caption below it. It reports the height the image and caption need through the
 * AutoSize setter and its ChangedAutoSize event, which listeners can use to resize the tile.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Cairo;
using Mono.Unix;
using Gtk;
using Gdk;
using Pango;
using System.Drawing.Imaging;
using Allabex.Core.MonoControls.Utils;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public class DesktopItemBaseWidget : Gtk.EventBox
    {
		#region Свойства
		/// <summary>
		/// DefaultValue only describes the default to designers; the field starts false because
		/// that is the default for bool.
		/// </summary>
		[DefaultValue(false)]
		private Boolean selected;             //Признак выбранной кнопки

		/// <summary>
		/// Background colours for the Normal and hover (Active) states, applied once with ModifyBg
		/// in the constructor; components are 0–255.
		/// </summary>
		private readonly Gdk.Color DEFAULT_COLOR_NORMAL = new Gdk.Color(234, 242, 251);
		private readonly Gdk.Color DEFAULT_COLOR_ACTIVE = new Gdk.Color(255, 238, 193);

		/// <summary>
		/// One-pixel border colours drawn by OnExposeEvent around the hover and selected tiles.
		/// </summary>
		private readonly Gdk.Color DEFAULT_BORDER_COLOR_ACTIVE = new Gdk.Color(184, 214, 251);
		private readonly Gdk.Color DEFAULT_BORDER_COLOR_SELECTED = new Gdk.Color(125, 162, 206);

		#region Размер
		/// <summary>
		/// Setting Size also pushes its width and height into the Gtk size requests.
		/// </summary>
		System.Drawing.Size size = new System.Drawing.Size(100, 100);
		System.Drawing.Size autosize = new System.Drawing.Size(100, 100); //Размер виджета по умолчанию

		public System.Drawing.Size Size { get { return size; }
			set { size = value; 
				HeightRequest = size.Height;
				WidthRequest = size.Width;
			} }
		#endregion

		private System.Drawing.Image image;
		public System.Drawing.Image Image { get { return image; } set { image = value; } }

		/// <summary>
		/// WrappingText stores the full wrapped caption here, while its return value may be cut to
		/// two lines.
		/// </summary>
		private String currenText;                      //Переменная для проверки вхождения слов в виджет
		private String CurrenText { get { return currenText; } set { currenText = value; } }

		private String text;
		public String Text { get { return text; } set { text = value; } }

		private System.Drawing.Font font;
		public System.Drawing.Font Font { get { return font; } set { font = value; } }

		public event ChangedSizeEventHandler ChangedAutoSize;
		/// <summary>
		/// The event is raised on every assignment, even when the value is unchanged, and the
		/// sender is the new size itself.
		/// </summary>
		public System.Drawing.Size AutoSize { get { return autosize; }
			set { if (value != autosize) autosize = value;
				if (ChangedAutoSize != null) ChangedAutoSize(value, new ChangedSizeEventArgs(value));
			} }
		#endregion
		#region Конструктор

		/// <summary>
		/// Reassigning the default size turns it into a 100×100 size request; the tile becomes a
		/// left-button drag source offering text/plain with move only, to other widgets.
		/// </summary>
		public DesktopItemBaseWidget()
		{
			Size = size;
			Gtk.Drag.SourceSet(this, Gdk.ModifierType.Button1Mask, new TargetEntry[] { new TargetEntry("text/plain", TargetFlags.OtherWidget, 1) }, Gdk.DragAction.Move);
			this.ModifyBg(StateType.Normal, DEFAULT_COLOR_NORMAL);
			this.ModifyBg(StateType.Active, DEFAULT_COLOR_ACTIVE);

			EnterNotifyEvent += DesktopItemBaseWidget_EnterNotifyEvent;
			LeaveNotifyEvent += DesktopItemBaseWidget_LeaveNotifyEvent;
			ButtonReleaseEvent += DesktopItemBaseWidget_ButtonReleaseEvent;
		}
		#endregion
		#region Методы и события

		#region Выбор кнопки
		/// <summary>
		/// Setting this switches the Gtk state at once; the leave and enter handlers then keep
		/// Selected from being replaced by Normal or Active.
		/// </summary>
		public Boolean Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
				State = value ? StateType.Selected : StateType.Normal;
			}
		}

		/// <summary>
		/// Releasing the mouse button raises the tile's window above its siblings.
		/// </summary>
		void DesktopItemBaseWidget_ButtonReleaseEvent(object o, ButtonReleaseEventArgs args)
		{
			GdkWindow.Raise();
		}

		void DesktopItemBaseWidget_LeaveNotifyEvent (object o, LeaveNotifyEventArgs args)
		{
			State = Selected ? StateType.Selected : StateType.Normal;
		}

		/// <summary>
		/// Hovering shows the Active look only on an unselected tile.
		/// </summary>
		void DesktopItemBaseWidget_EnterNotifyEvent (object o, EnterNotifyEventArgs args)
		{
			State = Selected ? StateType.Selected : StateType.Active;

		}
		#endregion

		#region Отрисовка кнопки
		/// <summary>
		/// The shape depends on the size, so it is rebuilt after each allocation.
		/// </summary>
		protected override void OnSizeAllocated(Gdk.Rectangle allocation)
		{
			base.OnSizeAllocated(allocation);
			CreateShape(allocation.Width, allocation.Height);
		}
		/// <summary>
		/// Paints the whole one-bit pixmap transparent, then fills a rounded rectangle in opaque,
		/// giving the mask that hides the tile's corners.
		/// </summary>
		private void CreateShape(int width, int height)
		{
			// создаем битовую маску для определения области видимоcти виджета
			Pixmap bitmap = new Pixmap(GdkWindow, width, height, 1);
			using (Cairo.Context g = Gdk.CairoHelper.Create(bitmap))
			{
				// используем один цвет (прозрачный) для фона
				g.Antialias = Antialias.None;
				g.Operator = Operator.Source;
				g.Source = new SolidPattern(new Cairo.Color(0, 0, 0, 0));

				g.Rectangle(0, 0, Allocation.Width, Allocation.Height);
				g.Paint();

				// создаем видимую область виджета
				g.Operator = Operator.Over;
				// рисуем:
				// тонкий прямоугольник
				g.NewPath();
				g.Save();
				g.Color = new Cairo.Color(1, 1, 1);
				g.LineWidth = 1;

				// For a tile 3 pixels high, height / 2 is 1, so the radius drops from 2 to 1 and
				// the arcs still fit.
				int r = 2; // радиус закругления углов
						   // если виджет очень низкий или тонкий уменьшаем радиус
				if (r > height / 2 || r > width / 2)
					r = Math.Min(height / 2, width / 2);
				// начинаем рисовать в точке с координатами (0,r)
				g.MoveTo(0, r);
				// рисуем дугу из 1/4 по часовой стрелке из 3/4
				g.Arc(r, r, r, Math.PI, 3 * (Math.PI / 2));
				// отрезок параллельный верхней стороне прямоугольника
				g.Arc(width - r, r, r, 3 * (Math.PI / 2), 0);
				// отрезок параллельный правой стороне 
				g.Arc(width - r, height - r, r, 0, Math.PI / 2);
				// отрезок параллельный нижней стороне 
				g.Arc(r, height - r, r, Math.PI / 2, Math.PI);
				// заканчиваем рисовать
				g.ClosePath();
				g.FillPreserve();
				g.Restore();
			}
			// вырезаем маску по коордтнатам x=0 и y=0
			if (GdkWindow != null)
			{
				// The mask is applied to the tile's own window, so only the tile gets the
				// rounded shape.
				GdkWindow.InputShapeCombineMask(bitmap, 0, 0);
				// The same mask also sets the drawn outline, so the painted and the clickable
				// areas match.
				GdkWindow.ShapeCombineMask(bitmap, 0, 0);
			}
			// The masks are already applied, so the pixmap is not needed after this.
			bitmap.Dispose();
		}

		/// <summary>
		/// Returning true ends expose handling here, so no default painting follows this drawing.
		/// </summary>
		protected override bool OnExposeEvent(Gdk.EventExpose evnt)
		{
			using (Gdk.GC gc = new Gdk.GC(evnt.Window))
			{
				// Width and height come from the allocation, not the exposed area, so a partial
				// expose draws the border at the full size.
				int width = Allocation.Width;
				int height = Allocation.Height;

				using (Cairo.Context cr = Gdk.CairoHelper.Create(evnt.Window))
				{
					cr.Rectangle(0, 0, width, height);
					cr.Color = new Cairo.Color(1, 1, 1);
					cr.Fill();

					if (base.State == StateType.Selected)
					{
						using (var linear = new Cairo.LinearGradient(0, 0, 0, height))
						{
							// Cairo pads past the stops, so the top tenth keeps the first colour
							// and the lower half the second.
							linear.AddColorStop(0.1, new Cairo.Color(0.86, 0.92, 0.99, 1));
							linear.AddColorStop(0.5, new Cairo.Color(0.76, 0.86, 0.99, 1));
			
							cr.Rectangle(2, 2, (width - 4), (height - 4));
							cr.Pattern = linear;
							cr.Fill();

							gc.RgbFgColor = DEFAULT_BORDER_COLOR_SELECTED;
							// The polygon steps one pixel in at each corner, e.g.
							// (0,1)→(1,1)→(1,0), to follow the rounded mask.
							evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
						{
							new Gdk.Point(0, 1), 		new Gdk.Point(1, 1), 		new Gdk.Point(1, 0), 							new Gdk.Point(width - 1 - 1, 0),
							new Gdk.Point(width - 1 - 1, 1), 		new Gdk.Point(width - 1, 1), 				new Gdk.Point(width - 1, height - 1 - 1), 		new Gdk.Point(width - 1 - 1, height - 1 - 1),
							new Gdk.Point(width - 1 - 1, height - 1), 	new Gdk.Point(1, height - 1), 			new Gdk.Point(1, height - 1 - 1), 				new Gdk.Point(0, height - 1 - 1),
							new Gdk.Point(0, 1)
						});
						}
					} 

					if (base.State == StateType.Active)
					{
						using (var linear = new Cairo.LinearGradient(0, 0, 0, height))
						{
							linear.AddColorStop(0.1, new Cairo.Color(0.97, 0.98, 0.99, 1));
							linear.AddColorStop(0.5, new Cairo.Color(0.92, 0.95, 0.99, 1));

							cr.Rectangle(2, 2, (width - 4), (height - 4));
							cr.Pattern = linear;
							cr.Fill();

							gc.RgbFgColor = DEFAULT_BORDER_COLOR_ACTIVE;
							evnt.Window.DrawPolygon(gc, false, new Gdk.Point[]
                        {
							new Gdk.Point(0, 1), new Gdk.Point(1, 1), new Gdk.Point(1, 0), new Gdk.Point(width - 1 - 1, 0),
							new Gdk.Point(width - 1 - 1, 1), new Gdk.Point(width - 1, 1), new Gdk.Point(width - 1, height - 1 - 1), new Gdk.Point(width - 1 - 1, height - 1 - 1),
							new Gdk.Point(width - 1 - 1, height - 1), new Gdk.Point(1, height - 1), new Gdk.Point(1, height - 1 - 1), new Gdk.Point(0, height - 1 - 1),
							new Gdk.Point(0, 1)
                        });
						}
					}

					if (Image != null)
					{
						// The icon is centred on the window width: a 100-pixel window and a
						// 48-pixel icon put it at x = 26 + 1 = 27, 10 pixels from the top.
						int x; int y; GdkWindow.GetSize(out x, out y);
						Gdk.Pixbuf icon = ImageUtils.ImageToPixbuf(Image, ImageFormat.Png);
						GdkWindow.DrawPixbuf(gc, icon, 0, 0, (x - icon.Width) / 2 + 1, 10, icon.Width, icon.Height, Gdk.RgbDither.Normal, 0, 0);
					}
					// The caption is drawn only when there is also an image, since its position is
					// measured from the image height.
					if (!String.IsNullOrEmpty(Text) && Image != null)
					{
						gc.RgbFgColor = new Gdk.Color(0, 0, 0);
						Pango.Layout layout = new Pango.Layout(CreatePangoContext());
						layout.Wrap = Pango.WrapMode.Word;
						layout.FontDescription = new Pango.FontDescription();
						layout.Alignment = Pango.Alignment.Center;
						using (layout)
						{
							layout.FontDescription = new Pango.FontDescription();
							layout.SetText(WrappingText(Text));
							int width2; int height2;
							layout.GetPixelSize(out width2, out height2);
							// Height needed = 12 above the caption start offset + icon height +
							// caption height + 10; a 48-pixel icon and a 30-pixel caption give
							// 100, with the width kept at 100.
							AutoSize = new System.Drawing.Size(100, 12 + ImageUtils.ImageToPixbuf(Image, ImageFormat.Png).Height + height2 + 10);
							// Centred on the allocation width: 100 wide with a 60-pixel caption
							// starts at x = 20.
							GdkWindow.DrawLayout(gc, (width / 2) - width2 / 2, 12 + ImageUtils.ImageToPixbuf(Image, ImageFormat.Png).Height, layout);
						}
					}
				}
			}
			return true;
		}

        /// <summary>
        /// Breaks the text at single spaces into lines under 15 characters and returns at most two
        /// lines, ending in "..." when more would follow; e.g. "Quarterly financial report" becomes
        /// "Quarterly\nfinancial..." while CurrenText keeps all three lines.
        /// </summary>
        public String WrappingText(String text)
        {
			CurrenText = String.Empty;
			String temp = String.Empty;
			String currenttemp = String.Empty;
			String currenttextline = String.Empty;

			String[] words = text.Split(new String[] { " " }, StringSplitOptions.None);
			int x = 0;

			// One word of up to 15 characters is returned unchanged; a longer single word falls
			// through and is also returned whole.
			if (words.Length == 1 && words[0].Length <= 15)
			{
				CurrenText = words[0];
				return CurrenText;
			}

			for (int i = 0; i < words.Length; i++)
			{
				String s = words[i];
				// Found by position, not value, so a word repeating the last one is not taken for it.
				bool last = i == words.Length - 1;
				// The extra 1 counts a space even for a line's first word, so a word alone fits
				// only up to 13 characters.
				if (currenttextline.Length + s.Length + 1 < 15)
				{
					// The first word of a line is added without a space.
					if (currenttextline.Length > 0) currenttextline = currenttextline + " " + s; else currenttextline = currenttextline + s;
				}
				else
				{
					// A word that does not fit closes the current line; the last word goes
					// straight into the result without a trailing newline.
					if (currenttextline.Length > 0) currenttemp = currenttemp + currenttextline + "\n";
					if (!last) currenttextline = s; else { currenttemp += s; currenttextline = String.Empty; }

					// At the second overflow before the last word, the two finished lines are kept
					// with their final newline replaced by "...".
					if (x == 1 && !last) temp = currenttemp.Substring(0, currenttemp.Length - 1) + "...";
					x++;
				}
			}
			// A leftover line completes the full text, and temp takes that full text, so the check
			// below decides on cutting.
			if (currenttextline.Length > 0)
			{
				CurrenText = currenttemp + currenttextline;
				currenttemp += currenttextline;
				temp = CurrenText;
			}
			if (CurrenText.Length == 0) CurrenText = currenttemp;
			// With three or more lines, or nothing kept yet, only the first two lines of the full
			// text are kept and marked with "...".
			if (temp.Length == 0 || temp.Split(new String[] { "\n" }, StringSplitOptions.None).Length > 2)
			{
				if (currenttemp.Split(new String[] { "\n" }, StringSplitOptions.None).Length > 1)
					temp = currenttemp.Split(new String[] { "\n" }, StringSplitOptions.None)[0] + "\n" + currenttemp.Split(new String[] { "\n" }, StringSplitOptions.None)[1] + "...";
				else temp = currenttemp;
			}

			return temp;
		}

        #endregion
		#endregion
	}
}
