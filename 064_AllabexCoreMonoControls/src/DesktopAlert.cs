/*
 * A borderless popup window that shows an icon, a bold title and a wrapped message over a vertical
 * two-colour gradient with a rounded grey frame. Show fills in the text, colours and icon only
 * while the window is hidden, shows it, and schedules a one-shot GLib timeout that hides it again.
 * Each size allocation cuts the window to a rounded shape through WinUtil and moves it to the
 * bottom-right corner of the default screen. A click anywhere on it hides it and then raises
 * DesktopAlertLinkClicked.
 */
namespace Allabex.Core.MonoControls
{
	using System;
	using Gtk;
	using Gdk;
	using Cairo;
	using Allabex.Core.MonoControls.Utils;
	
	public class DesktopAlert : Gtk.Window
	{	
		/// <summary>
		/// These are the default start and end colours of the gradient, each with alpha 20. Show
		/// overwrites them with the colours it is given.
		/// </summary>
		private System.Drawing.Color m_color1 = System.Drawing.Color.FromArgb(20, 0, 255, 0);
		private System.Drawing.Color m_color2 = System.Drawing.Color.FromArgb(20, 0, 255, 255);
		
		/// <summary>
		/// This holds the display time in milliseconds. Show passes it to GLib.Timeout.Add after
		/// casting it to uint.
		/// </summary>
		private double m_showTime = 5000;
		
		private Gtk.EventBox m_root;
		private Gtk.HBox m_rootHbox;
		private Gtk.Image m_titleImage;
		private Gtk.VBox m_innerVbox;
		private Gtk.Label m_titleLabel;
		private Gtk.HSeparator m_separator;
		private Gtk.Label m_contentLabel;
		
		/// <summary>
		/// Time the alert stays up, in seconds; stored in milliseconds, so setting 5 makes a
		/// 5000 ms timeout and reads back as 5.
		/// </summary>
		public double ShowTime {
			get {
				return m_showTime / 1000;
			}
			set {
				m_showTime = value * 1000;
			}
		}
		
		public string AlertMessage {
			get {
				return m_contentLabel.Text;
			}
			set {
				m_contentLabel.Text = value;
			}
		}
		
		public string AlertTitle {
			get {
				return m_titleLabel.Text;
			}
			set {
				// The title is wrapped in bold markup, so the getter returns the plain text
				// without tags. Any markup characters in the value are parsed by Pango.
				m_titleLabel.Markup = "<b>" + value + "</b>";
			}
		}
		
		public System.Drawing.Color Color1 {
			get {
				return m_color1;
			}
			set {
				m_color1 = value;
			}
		}
		
		public System.Drawing.Color Color2 {
			get {
				return m_color2;
			}
			set {
				m_color2 = value;
			}
		}

		
		/// <summary>
		/// StockIcon and Image both drive the same Gtk.Image, so setting one replaces what the
		/// other shows.
		/// </summary>
		public string StockIcon {
			get {
				return m_titleImage.Stock;
			}
			set {
				m_titleImage.Stock = value;
			}
		}
		
		public Gdk.Pixbuf Image {
			get {
				return m_titleImage.Pixbuf;
			}
			set {
				m_titleImage.Pixbuf = value;
			}
		}

		/// <summary>
		/// The window is a popup with a tooltip type hint. AppPaintable lets the expose handler
		/// paint the background itself.
		/// </summary>
		public DesktopAlert() : base (Gtk.WindowType.Popup)
		{
			AppPaintable = true;
			TypeHint = Gdk.WindowTypeHint.Tooltip;
			
			InitializeComponents ();
		}
		
		/// <summary>
		/// Наступает при нажатии кнопки мыши по отображаемому окошку
		/// </summary>
		public event EventHandler DesktopAlertLinkClicked;
		
		/// <summary>
		/// This builds the widget tree: an EventBox root holds an HBox, which holds the icon and a
		/// VBox with the title, a separator and the content label. The EventBox gives the clicks
		/// and the painting their own GdkWindow. The window is left hidden, and the handlers are
		/// connected last.
		/// </summary>
		protected void InitializeComponents()
		{
			Stetic.Gui.Initialize (this);
			Name = "Allabex.Core.GtkViews.UI.Tools.DesktopAlert";
			Title = "DesktopAlert";
			
			WindowPosition = Gtk.WindowPosition.None;
			Decorated = false;
			
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			FocusOnMap = false;
			
			m_root = new Gtk.EventBox();
			this.m_root.Name = "root";
			
			this.m_rootHbox = new Gtk.HBox (false, 2);
			m_rootHbox.Name = "rootHbox";
			m_rootHbox.BorderWidth = ((uint)(8));
			
			m_titleImage = new Gtk.Image ();
			m_titleImage.Name = "m_titleImage";
			m_titleImage.Yalign = 0F;
			m_rootHbox.Add (this.m_titleImage);
			// The icon keeps its natural size because it does not expand or fill, and Yalign 0
			// pins it to the top.
			Gtk.Box.BoxChild w1 = ((Gtk.Box.BoxChild)(this.m_rootHbox [this.m_titleImage]));
			w1.Expand = false;
			w1.Fill = false;
			
			m_innerVbox = new Gtk.VBox (false, 2);
			m_innerVbox.Name = "m_innerVbox";
			m_innerVbox.BorderWidth = ((uint)(2));
			
			m_titleLabel = new Gtk.Label ();
			m_titleLabel.Name = "m_titleLabel";
			m_titleLabel.Xalign = 0F;
			m_titleLabel.Yalign = 0F;
			m_titleLabel.LabelProp = "<b>title</b>";
			m_titleLabel.UseMarkup = true;
			
			m_contentLabel = new Gtk.Label ();
			m_contentLabel.Name = "m_contentLabel";
			m_contentLabel.Xalign = 0F;
			m_contentLabel.Yalign = 0F;
			m_contentLabel.Wrap = true;
			
			m_separator = new Gtk.HSeparator ();
			m_separator.Name = "m_separator";

			this.m_innerVbox.Add (this.m_titleLabel);
			Gtk.Box.BoxChild child_m_titleLabel = ((Gtk.Box.BoxChild)(this.m_innerVbox [this.m_titleLabel]));
			child_m_titleLabel.Position = 0;
			child_m_titleLabel.Expand = false;
			child_m_titleLabel.Fill = false;
			
			this.m_innerVbox.Add (this.m_separator);
			Gtk.Box.BoxChild child_m_separator = ((Gtk.Box.BoxChild)(this.m_innerVbox [this.m_separator]));
			child_m_separator.Position = 1;
			child_m_separator.Expand = false;
			child_m_separator.Fill = false;
			
			this.m_innerVbox.Add (this.m_contentLabel);
			Gtk.Box.BoxChild child_m_contentLabel = ((Gtk.Box.BoxChild)(this.m_innerVbox [this.m_contentLabel]));
			// The content label keeps Add's default packing, so it takes up the extra vertical
			// space.
			child_m_contentLabel.Position = 2;
			
			this.m_rootHbox.Add (this.m_innerVbox);
			Gtk.Box.BoxChild child_m_innerVbox = ((Gtk.Box.BoxChild)(this.m_rootHbox [this.m_innerVbox]));
			child_m_innerVbox.Position = 2;
			this.m_root.Add (this.m_rootHbox);
			
			Add (this.m_root);
			// Showing the children now means a later ShowAll or Show only has to map the window.
			// Hide keeps the window off screen until Show is called.
			if ((this.Child != null)) {
				Child.ShowAll ();
			}
			DefaultWidth = 160;
			DefaultHeight = 120;
			Hide ();
			
			// Because the handler runs on every size allocation, the rounded shape and the corner
			// position follow the window's current size.
			SizeAllocated += new SizeAllocatedHandler(OnSizeAllocated);
			m_root.ButtonPressEvent += new Gtk.ButtonPressEventHandler (HandleButtonPressEvent);
			m_root.ExposeEvent += new Gtk.ExposeEventHandler (RootExposeEvent);
		}
		
		private void RootExposeEvent (object o, Gtk.ExposeEventArgs args)
		{
			// The background is painted with System.Drawing on the root's GdkWindow: a gradient
			// from Color1 to Color2 at 90 degrees over the allocation less one pixel, then a
			// 3-pixel grey rounded border with radius 15 drawn by GraphUtil.
			System.Drawing.Graphics drawingGraph = Gtk.DotNet.Graphics.FromDrawable (m_root.GdkWindow);
			System.Drawing.Color startColor = this.m_color1;
			System.Drawing.Color endColor = this.m_color2;
			
			System.Drawing.Rectangle theRect = new System.Drawing.Rectangle(0, 0, this.Allocation.Width - 1, this.Allocation.Height - 1);
			System.Drawing.Brush brush=new System.Drawing.Drawing2D.LinearGradientBrush(theRect,startColor,endColor,90,true);
			drawingGraph.FillRectangle(brush,theRect);
			
			System.Drawing.Brush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, 100, 100));
			GraphUtil graph = new GraphUtil(drawingGraph);
			System.Drawing.Pen pen = new System.Drawing.Pen(blackBrush, 3);
			graph.DrawRoundRectangle(pen, 0, 0, Allocation.Width, Allocation.Height, 15);
		}
		
		/// <summary>
		/// ConnectBefore makes this handler run before the EventBox's own handling of the press.
		/// The window is hidden before subscribers are told.
		/// </summary>
		[GLib.ConnectBefore]
		private void HandleButtonPressEvent(object o, Gtk.ButtonPressEventArgs args)
		{
			this.Hide ();
		
			if (this.DesktopAlertLinkClicked != null) this.DesktopAlertLinkClicked (this, new EventArgs());
		}
		
		public void Show(string title, string message)
		{
			this.Show (title, message, Gtk.Stock.Info);
		}
		
		public void Show(string title, string message, string stockImage)
		{
			this.Show (title, message, stockImage, this.Color1, this.Color2);
		}
		
		/// <summary>
		/// While the alert is visible the whole call does nothing: the text stays and no second
		/// timer starts. For example, with ShowTime 5 the timeout is 5000 ms.
		/// </summary>
		public void Show(string title, string message, string stockImage, System.Drawing.Color color1, System.Drawing.Color color2)
		{
			if (Visible == false)
			{
				AlertTitle = title;
				AlertMessage = message;
				Color1 = color1;
				Color2 = color2;
				StockIcon = stockImage;
			
				this.ShowAll();
			
				GLib.Timeout.Add ((uint)this.m_showTime, HideOnTime);
			}
		}

		/// <summary>
		/// Returning false removes the timeout, so it fires only once per Show.
		/// </summary>
		private bool HideOnTime ()
		{
			Hide ();
			return false;
		}
		
		/// <summary>
		/// A red rounded rectangle with radius 15 is drawn on a bitmap the size of the window and
		/// passed to WinUtil.ModifyWindowShape. The window is then placed 5 px from the right and
		/// 45 px from the bottom of the screen. For example, a 160×120 window on a 1920×1080 screen
		/// moves to (1755, 915).
		/// </summary>
		private void MakeShape()
		{
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Allocation.Width, Allocation.Height))
			{
				using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(bmp))
				{
					graph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					
					GraphUtil g2d = new GraphUtil(graph);
					
					using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Red))
					{
						g2d.FillRoundRectangle(brush, 0, 0, bmp.Width, bmp.Height, 15);
					}
				}
				WinUtil.ModifyWindowShape(bmp, this);
			}
			Gdk.Screen screen = Gdk.Display.Default.DefaultScreen;
			int x_coord = screen.Width - this.Allocation.Width - 5;
			int y_coord = screen.Height - this.Allocation.Height - 45;
			this.Move(x_coord, y_coord);
		}
		
		protected virtual void OnSizeAllocated(object o, SizeAllocatedArgs args)
		{
			this.MakeShape ();
		}	
	}
}
