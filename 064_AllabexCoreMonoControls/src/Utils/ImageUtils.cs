using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Allabex.Core.MonoControls.Utils
{
	/// <summary>
	/// Converts images between System.Drawing and GDK.
	/// </summary>
	public static class ImageUtils
	{
		/// <summary>
		/// The image as a pixbuf, through an encoding in the format given (null for no image).
		/// </summary>
		public static Gdk.Pixbuf ImageToPixbuf(this Image image, ImageFormat format)
		{
			if (image == null)
				return null;

			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, format);
				stream.Position = 0;
				return new Gdk.Pixbuf(stream);
			}
		}

		/// <summary>
		/// The pixbuf as an image, through an encoding in the format given (null for no pixbuf).
		/// </summary>
		public static Image PixbufToImage(this Gdk.Pixbuf pixbuf, ImageFormat format)
		{
			if (pixbuf == null)
				return null;

			byte[] buffer = pixbuf.SaveToBuffer(FormatName(format));
			using (MemoryStream stream = new MemoryStream(buffer))
				return new Bitmap(Image.FromStream(stream));
		}

		public static Gdk.Pixbuf IconToPixbuf(Icon icon)
		{
			if (icon == null)
				return null;

			using (Bitmap bitmap = icon.ToBitmap())
				return ImageToPixbuf(bitmap, ImageFormat.Png);
		}

		public static Icon PixbufToIcon(Gdk.Pixbuf pixbuf)
		{
			if (pixbuf == null)
				return null;

			using (Bitmap bitmap = new Bitmap(PixbufToImage(pixbuf, ImageFormat.Png)))
				return Icon.FromHandle(bitmap.GetHicon());
		}

		/// <summary>
		/// Turns the bitmap to shades of grey, in place (alpha kept).
		/// </summary>
		public static void MakeGray(this Bitmap bitmap)
		{
			if (bitmap == null)
				return;

			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					Color c = bitmap.GetPixel(x, y);
					int grey = (int)(c.R * 0.3 + c.G * 0.59 + c.B * 0.11);
					bitmap.SetPixel(x, y, Color.FromArgb(c.A, grey, grey, grey));
				}
			}
		}

		private static string FormatName(ImageFormat format)
		{
			if (format == null || format.Equals(ImageFormat.Png))
				return "png";
			if (format.Equals(ImageFormat.Jpeg))
				return "jpeg";
			if (format.Equals(ImageFormat.Bmp))
				return "bmp";
			if (format.Equals(ImageFormat.Icon))
				return "ico";
			if (format.Equals(ImageFormat.Tiff))
				return "tiff";

			return "png";
		}
	}
}
