/*
 * Shows an icon in the notification area through a Gtk.StatusIcon, which starts hidden until
 * Visible is set. Text becomes the icon's tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// An icon in the notification area (a Gtk.StatusIcon), with its tooltip text.
	/// </summary>
	public class MonoNotifyIcon : Component
	{
		private readonly Gtk.StatusIcon statusIcon;
		private Icon icon;

		public MonoNotifyIcon()
		{
			this.statusIcon = new Gtk.StatusIcon();
			this.statusIcon.Visible = false;
		}

		public MonoNotifyIcon(IContainer container)
			: this()
		{
			// Joining the container means that disposing the container disposes this icon too.
			container.Add(this);
		}

		private string text;

		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = value;
				this.statusIcon.Tooltip = value;
			}
		}

		public Icon Icon
		{
			get { return this.icon; }
			set
			{
				this.icon = value;
				if (value == null)
				{
					this.statusIcon.Pixbuf = null;
					return;
				}
				// The icon is saved as PNG into memory and loaded back as a Gdk.Pixbuf, and the
				// stream is rewound first so the pixbuf reads it from the start.
				using (Bitmap bitmap = value.ToBitmap())
				using (var stream = new MemoryStream())
				{
					bitmap.Save(stream, ImageFormat.Png);
					stream.Position = 0;
					this.statusIcon.Pixbuf = new Gdk.Pixbuf(stream);
				}
			}
		}

		public bool Visible
		{
			get { return this.statusIcon.Visible; }
			set { this.statusIcon.Visible = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The icon is hidden before disposal so that it leaves the notification area.
				this.statusIcon.Visible = false;
				this.statusIcon.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
