// Stands in for the commercial barcode library (MKS.BarCodes): a bar code (Code 128, QR) of the
// text, encoded by ZXing.Net into its modules.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace MKS.BarCodes
{
    public enum Symbology
    {
        Code128,
        QRCode
    }

    public class BarCode
    {
        public string CodeText { get; set; }

        public Symbology Symbology { get; set; } = Symbology.Code128;

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        public Color BackColor { get; set; } = Color.White;

        public Color ForeColor { get; set; } = Color.Black;

        public float RotationAngle { get; set; }

        public int DpiX { get; set; } = 96;

        public int DpiY { get; set; } = 96;

        public float Module { get; set; } = 1;

        public byte[] CodeBinaryData { get; set; }

        /// <summary>
        /// The code drawn at the image size: its modules, dark or light.
        /// </summary>
        public BarCodeImage BarCodeImage
        {
            get
            {
                var format = Symbology == Symbology.QRCode ? BarcodeFormat.QR_CODE : BarcodeFormat.CODE_128;
                var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "UTF-8" }, { EncodeHintType.MARGIN, 0 } };
                var matrix = new MultiFormatWriter().encode(CodeText ?? string.Empty, format, Math.Max(1, ImageWidth), Math.Max(1, ImageHeight), hints);
                var modules = new bool[matrix.Width, matrix.Height];
                for (var x = 0; x < matrix.Width; x++)
                for (var y = 0; y < matrix.Height; y++)
                    modules[x, y] = matrix[x, y];
                return new BarCodeImage(modules, ForeColor, BackColor);
            }
        }
    }

    public class BarCodeImage
    {
        internal BarCodeImage(bool[,] modules, Color foreColor, Color backColor)
        {
            Modules = modules;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        /// <summary>
        /// The modules by column and row: true is dark.
        /// </summary>
        public bool[,] Modules { get; }

        public Color ForeColor { get; }

        public Color BackColor { get; }

        public int Width => Modules.GetLength(0);

        public int Height => Modules.GetLength(1);
    }
}

namespace MKS.Drawing.Extensions
{
    public static class BarCodeImageExtensions
    {
        /// <summary>
        /// The code as a GDI+ bitmap (GDI+ is there on Windows only).
        /// </summary>
        public static Image ConvertToGdiPlusImage(this MKS.BarCodes.BarCodeImage image)
        {
            var bitmap = new Bitmap(image.Width, image.Height);
            for (var x = 0; x < image.Width; x++)
            for (var y = 0; y < image.Height; y++)
                bitmap.SetPixel(x, y, image.Modules[x, y] ? image.ForeColor : image.BackColor);
            return bitmap;
        }
    }
}
