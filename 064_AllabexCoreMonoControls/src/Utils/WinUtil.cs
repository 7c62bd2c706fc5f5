/*
 * GTK helpers that find the window containing a widget and clip a window's shape to the opaque
 * pixels of a bitmap.
 */
using GLib;

using System;

namespace Allabex.Core.MonoControls.Utils
{
    public class WinUtil
    {
        /// <summary>
        /// 获取顶级窗口
        /// </summary>
        public static Gtk.Window GetTopWindow(Gtk.Widget widget)
        {
            // The search starts at the parent, so the widget itself is never returned, and null
            // comes back when no ancestor is a Window.
            Gtk.Widget parent = widget.Parent;
            while (parent != null)
            {
                if (parent is Gtk.Window)
                {
                    break;
                }
                else
                {
                    parent = parent.Parent;
                }
            }
            return (Gtk.Window)parent;
        }

        public static bool ModifyWindowShape(System.Drawing.Bitmap bmp, Gtk.Window window)
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                Gdk.Pixbuf pixbuf = new Gdk.Pixbuf(ms, bmp.Width, bmp.Height);
                Gdk.Pixmap p;
                Gdk.Pixmap pix;
                // A threshold of 255 puts only fully opaque pixels into the mask, which then clips
                // the window from its top-left corner.
                pixbuf.RenderPixmapAndMask(out p, out pix, 255);
                window.ShapeCombineMask(pix, 0, 0);

                pixbuf.Dispose();
                p.Dispose();
                pix.Dispose();
                // The caller's bitmap is disposed on success, so it must not be used afterwards.
                // On failure the objects are left undisposed and the method returns false.
                bmp.Dispose();

                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
        }
    }
}
