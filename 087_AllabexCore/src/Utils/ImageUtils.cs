using System.Drawing;
using System.IO;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Copies of images.
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// A copy of <paramref name="image"/>; null for null.
        /// </summary>
        public static Image Clone(Image image)
        {
            return image == null ? null : (Image)image.Clone();
        }

        /// <summary>
        /// A copy of <paramref name="image"/> read back from its own format, so an animated image
        /// keeps all its frames; null for null.
        /// </summary>
        public static Image Clone2(this Image image)
        {
            if (image == null)
                return null;
            var stream = new MemoryStream();
            image.Save(stream, image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid ? System.Drawing.Imaging.ImageFormat.Png : image.RawFormat);
            stream.Position = 0;
            // The stream stays open for the life of the image, as GDI+ reads frames from it.
            return Image.FromStream(stream);
        }
    }
}
