/*
 * Turns an image into a GDI+ Region covering every pixel that does not match a transparent color,
 * optionally after scaling the image to a shape size. The region is built on first read of Region
 * and cached. Changing the image, size or color disposes the cached region and any border regions,
 * so the next read rebuilds them. RegionCreated and RegionDestroyed are raised around these
 * rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls {
    public class MonoImageRegion : DisposableObject {
        /// <summary>
        /// Cached shape; null until first read, after invalidation, or when there is no image or a
        /// shape side is zero.
        /// </summary>
        private Region region;
        private Image shapeImage;
        /// <summary>
        /// Size.Empty means the image's own size is used.
        /// </summary>
        private Size shapeSize;
        /// <summary>
        /// Border regions indexed by inset level times two, plus one when leftTop is false;
        /// invalidation nulls the slots but keeps the list.
        /// </summary>
        private List<Region> borderRegions;
        /// <summary>
        /// Color.Empty means the bottom-left pixel is used as the transparent color.
        /// </summary>
        private Color transparentColor = Color.Empty;

        public Region Region {
            get {
                VerifyNotDisposed();
                // Can still leave the region null when there is no image or a zero-width or
                // zero-height shape size.
                VerifyShapeRegion();
                return region;
            }
        }

        public Color TransparentColor {
            get { return transparentColor; }
            set {
                if (transparentColor == value) return;
                transparentColor = value;
                DisposeRegion();
            }
        }

        public Size ShapeSize {
            get { return shapeSize; }
            set {
                if (shapeSize == value) return;
                if (value.Width < 0 || value.Height < 0) throw new ArgumentOutOfRangeException("value", value, "Width and Height must be at least 0.");
                shapeSize = value;
                DisposeRegion();
            }
        }

        public Image ShapeImage {
            get { return shapeImage; }
            set {
                if (shapeImage == value) return;
                DisposeRegion();
                shapeImage = value;
            }
        }

        public MonoImageRegion(Image image, Color transparentColor, Size shapeSize) {
            shapeImage = image;
            this.transparentColor = transparentColor;
            this.shapeSize = shapeSize;
        }

        public MonoImageRegion(Image image, Size shapeSize) : this(image, Color.Empty, shapeSize) { }

        public MonoImageRegion(Image image, Color transparentColor) : this(image, transparentColor, Size.Empty) { }

        public MonoImageRegion(Image image) : this(image, Color.Empty, Size.Empty) { }

        public MonoImageRegion() { }

        /// <summary>
        /// RegionDestroyed is raised only when a main region existed.
        /// </summary>
        private void DisposeRegion() {
            if (region != null) {
                region.Dispose();
                region = null;
                OnRegionDestroyed(EventArgs.Empty);
            }

            if (borderRegions != null) {
                for (int i = 0; i < borderRegions.Count; i++) {
                    if (borderRegions[i] != null) {
                        borderRegions[i].Dispose();
                        borderRegions[i] = null;
                    }
                }
            }
        }

        private void VerifyShapeRegion() {
            if (shapeImage == null || region != null) return;
            CreateShapeRegion();
        }

        private void CreateShapeRegion() {
            DisposeRegion();
            if (shapeImage == null || Disposed) return;

            Size size = shapeSize;
            // A size with one zero side, such as 0x40, leaves the region null, while a fully empty
            // size falls back to the image size.
            if (!size.IsEmpty && (size.Width == 0 || size.Height == 0)) return;

            if (size.IsEmpty) size = shapeImage.Size;
            Bitmap image = shapeImage as Bitmap;
            Color trans = transparentColor;
            // Sampled before any resize so scaling cannot change it; non-bitmap images are sampled
            // from their copy below.
            if (trans.IsEmpty && image != null) trans = image.GetPixel(0, image.Height - 1);

            if (size != shapeImage.Size) image = ResizeImage(shapeImage, size);
            else if (image == null) image = new Bitmap(shapeImage);

            if (trans.IsEmpty) trans = image.GetPixel(0, image.Height - 1);

            region = BuildRegion(image, trans);

            // Only a resized or copied bitmap is disposed; an unscaled Bitmap source is used
            // directly and stays with the caller.
            if (shapeImage != image) image.Dispose();

            OnRegionCreated(EventArgs.Empty);
        }

        private static Bitmap ResizeImage(Image original, Size newSize) {
            Bitmap ret = new Bitmap(newSize.Width, newSize.Height);
            using (Graphics g = Graphics.FromImage(ret)) {
                // Nearest-neighbor adds no blended edge pixels, which would not exactly match the
                // transparent color.
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(original, new Rectangle(Point.Empty, newSize), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
            }

            return ret;
        }

        /// <summary>
        /// Scans each row for runs of non-transparent pixels and adds one 1-pixel-high rectangle
        /// per run; a row T O O T O adds (1,y,2,1) and (4,y,1,1). Colors compare by full ARGB, so
        /// alpha must match too.
        /// </summary>
        private static Region BuildRegion(Bitmap image, Color trans) {
            Region ret = new Region();
            // A new Region is infinite, so it is emptied before the union.
            ret.MakeEmpty();
            int transArgb = trans.ToArgb();
            for (int y = 0; y < image.Height; y++) {
                int x = 0;
                while (x < image.Width) {
                    while (x < image.Width && image.GetPixel(x, y).ToArgb() == transArgb) x++;
                    int start = x;
                    while (x < image.Width && image.GetPixel(x, y).ToArgb() != transArgb) x++;
                    if (x > start) ret.Union(new Rectangle(start, y, x - start, 1));
                }
            }

            return ret;
        }

        internal Region GetBorderRegion(byte insetLevel, bool leftTop) {
            VerifyNotDisposed();
            // Reading Region builds the shape if needed; with no shape there is no border region.
            if (Region == null) return null;

            int index = insetLevel * 2; // times 2 because we have 2 different
            if (!leftTop) index++;        // regions for each inset level
            if (borderRegions == null) borderRegions = new List<Region>(4);
            while (index >= borderRegions.Count) borderRegions.Add(null);
            // Each slot is built once and reused until the shape is invalidated.
            if (borderRegions[index] == null) borderRegions[index] = CreateRegion(-insetLevel, leftTop);

            return borderRegions[index];
        }

        protected override void OnDispose() {
            DisposeRegion();
        }

        protected virtual void OnRegionCreated(EventArgs e) {
            if (RegionCreated != null) RegionCreated(this, e);
        }

        protected virtual void OnRegionDestroyed(EventArgs e) {
            if (RegionDestroyed != null) RegionDestroyed(this, e);
        }

        public EventHandler RegionCreated;
        public EventHandler RegionDestroyed;

        private Region CreateRegion(int initialAdjustment, bool upperLeft) {
            Region ret = Region.Clone();
            return ret;
        }


    }
}
