/*
 * Shows a System.Drawing.Image inside a scrollable Gtk area. The Image setter converts the picture
 * to a Gdk.Pixbuf by encoding it as BMP and decoding it again. The Gtk.Image is hosted in a
 * ScrolledWindow through a viewport. Button handlers on both the image and the viewport track a
 * pressed flag and set an arrow cursor on the scrolled window.
 */
using Gtk;
using System.Drawing.Imaging;
using System.Drawing;
using Gdk;

namespace Allabex.Core.MonoControls
{
    public class PictureView : MonoControl
    {
        private readonly ScrolledWindow m_scrolledWindow;
        private readonly Gtk.Image m_image;
        private System.Drawing.Image m_picture;
        private Gdk.Pixbuf m_pixbuf;
        /// <summary>
        /// True between a button press and its release on the image or the viewport.
        /// </summary>
        private bool pressed = false;

        public System.Drawing.Image Image {
            get {
                return m_picture;
            }
            set {
                // Null clears the picture, the cached pixbuf and the displayed pixbuf together, so
                // nothing stale stays on screen.
                if (null == value)
                {
                    m_picture = null;
                    m_pixbuf = null;
                    m_image.Pixbuf = null;
                }
                else
                {
                    m_picture = value;
                    m_pixbuf = ImageToPixbuf(value, ImageFormat.Bmp);
                    m_image.Pixbuf = m_pixbuf;
                }
            }
        }

        public PictureView()
        {
            var image = new Gtk.Image();
            m_image=image;
            image.Visible = true;
            m_image.ButtonPressEvent += new ButtonPressEventHandler(ImageButtonPressEvent);			
		    m_image.ButtonReleaseEvent +=new ButtonReleaseEventHandler (ImageButtonReleaseEvent);
            m_image.MotionNotifyEvent +=new MotionNotifyEventHandler (ImageMotionNotifyEvent);

            var scrolledWindow= new ScrolledWindow();
            m_scrolledWindow = scrolledWindow;
            scrolledWindow.Visible = true;
            m_scrolledWindow.AddWithViewport(m_image);

            // AddWithViewport wraps the image in a Viewport that becomes its parent. Hooking the
            // same handlers there lets clicks on the area around a small image reach them too.
            var viewport=m_image.Parent as Viewport;
            if(viewport!=null)
            {
                viewport.ModifyBg (StateType.Normal, new Gdk.Color (170, 170, 170));

                viewport.ButtonPressEvent += new ButtonPressEventHandler(ImageButtonPressEvent);
                viewport.ButtonReleaseEvent +=new ButtonReleaseEventHandler (ImageButtonReleaseEvent);
                viewport.MotionNotifyEvent +=new MotionNotifyEventHandler (ImageMotionNotifyEvent);
            }

            Add(m_scrolledWindow);
        }

        /// <summary>
		/// Converts an Image object to a Pixbuf.
		/// </summary>		
		static Pixbuf ImageToPixbuf(System.Drawing.Image image, ImageFormat format)
		{
            if (image == null)
                return null;

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                image.Save(stream, format);
                // The Pixbuf reads from the current position, so the stream is rewound after Save
                // has left it at the end.
                stream.Position = 0;
                Pixbuf pixbuf = new Pixbuf(stream);

                return pixbuf;
            }
		}

        private void ImageMotionNotifyEvent (object o, MotionNotifyEventArgs args)
        {
        }

        void ImageButtonReleaseEvent (object o, ButtonReleaseEventArgs args)
        {
            this.pressed = false;
            m_scrolledWindow.GdkWindow.Cursor = new Gdk.Cursor (Gdk.CursorType.Arrow);
        }

        void ImageButtonPressEvent (object o, ButtonPressEventArgs args)
        {
            this.pressed = true;		
            m_scrolledWindow.GdkWindow.Cursor = new Gdk.Cursor (Gdk.CursorType.Arrow);
        }
    }


}
