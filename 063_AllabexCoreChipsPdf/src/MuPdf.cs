/*
 * Renders a page through native calls into an RGB pixmap scaled by separate horizontal and
 * vertical zoom ratios. It then copies the pixels into a new 24-bit Bitmap that the caller owns,
 * after freeing the pixmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Allabex.Core.Chips.Pdf {
	public static class MuPdf {
		/// <summary>
		/// Renders the specified page.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="document">The document.</param>
		/// <param name="page">The page.</param>
		/// <param name="pageBound">The page bound.</param>
		/// <param name="zoomX">The zoom ratio (X).</param>
		/// <param name="zoomY">The zoom ratio (Y).</param>
		/// <returns></returns>
		public static unsafe Bitmap RenderPage(IntPtr context, IntPtr document,
			IntPtr page, MuStruct.Rectangle pageBound, float zoomX, float zoomY) {
			var ctm = new MuStruct.Matrix();
			var pix = IntPtr.Zero;
			var dev = IntPtr.Zero;
			// The pixel size is the bound's extent times the zoom, truncated: a width of 612 at
			// zoom 1.5 gives 918.
			var width = (int)(zoomX * (pageBound.Right - pageBound.Left));
			var height = (int)(zoomY * (pageBound.Bottom - pageBound.Top));

			// Only the scale entries are set, so the page is scaled with no translation or
			// rotation.
			ctm.A = zoomX;
			ctm.D = zoomY;

			pix = NativeMethods.NewPixmap(context, NativeMethods.FindDeviceColorSpace(context, "DeviceRGB"), width, height);
			NativeMethods.ClearPixmap(context, pix, 0xff);
			dev = NativeMethods.NewDrawDevice(context, pix);
			NativeMethods.RunPage(document, page, dev, ref ctm, IntPtr.Zero);
			NativeMethods.FreeDevice(dev);
			dev = IntPtr.Zero;
			var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			var bmpData = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bmp.PixelFormat);
			var samples = (byte*)(void*)(IntPtr)NativeMethods.GetSamples(context, pix);
			var istrideBMP = (byte*)(void*)(IntPtr)bmpData.Scan0;
			// Source rows are packed at 4 bytes per pixel. Bitmap rows advance by Stride, which
			// can be padded: a width of 10 gives 30 bytes in a stride of 32.
			for (int y = 0; y < height; y++) {
				var pb = istrideBMP;
				var pd = samples;
				for (int x = 0; x < width; x++) {
					// The first three source bytes are written in reverse, since 24bpp GDI+
					// bitmaps store blue first. The fourth byte is skipped.
					pb[2] = *pd;
					pb[1] = pd[1];
					pb[0] = pd[2];
					pb += 3;
					pd += 4;
				}
				istrideBMP += bmpData.Stride;
				samples += width * 4;
			}
			bmp.UnlockBits(bmpData);
			NativeMethods.DropPixmap(context, pix);
			return bmp;
		}
	}
}
