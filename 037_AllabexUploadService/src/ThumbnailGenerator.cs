/*
 * Builds a JPEG thumbnail from a file path. CreateThumbnail picks a route from the extension:
 * listed raster formats are read directly, PDFs have page one rendered by GhostScript into a temp
 * file under a shared write lock, Word files yield null, and anything else throws. The image is
 * scaled to fit thumbSize, saved as JPEG into a Thumbnail under the original name, and the temp
 * file is removed in finally.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using Allabex.WCF.UploadService.Common;
using GhostScript;
using System.IO;

namespace Allabex.UploadService
{
    public class ThumbnailGenerator
    {
        /// <summary>
        /// Static, so one lock is shared by all instances and PDF conversions in this class run one
        /// at a time.
        /// </summary>
        static System.Threading.ReaderWriterLockSlim locker = Allabex.WCF.Common.MultiThreading.LockerFactory.GetLocker();

        private string ct;
        public ThumbnailGenerator()
        {
            // Defaults to the system temp path, and callers may reassign TempDir before creating
            // thumbnails.
            TempDir = System.IO.Path.GetTempPath();
        }

        /// <summary>
        /// Путь к TEMP
        /// </summary>
        public string TempDir
        {
            get { return ct; }
            set { ct = value; }
        }
        /// <summary>
        /// Создает только jpeg-превью!!
        /// </summary>
        /// <param name="filePath">полный путь к файлу, из которого нужно создать превью</param>
        public Thumbnail CreateThumbnail(string filePath, int thumbSize)
        {
            // The random name is fixed up front so the finally block knows which file to remove,
            // and that file exists only after a PDF conversion.
            string tempFile = Path.Combine(TempDir, Path.GetRandomFileName());
            string originalName = Path.GetFileName(filePath);
            try
            {
                // Uppercasing makes the match case-insensitive, so "scan.Pdf" gives "PDF", while a
                // path with no extension gives "" and reaches the default throw.
                switch (Path.GetExtension(filePath).TrimStart('.').ToUpper())
                {
                    case "DOC":
                    case "DOCX":
                        return null;
                    case "JPG":
                    case "JPEG":
                    case "BMP":
                    case "GIF":
                    case "PNG":
                    case "TIF":
                    case "TIFF":
                        // do not change any thing
                        break;

                    case "PDF":
                        // create tem page from pdf
                        Pdf2Image p2i = new Pdf2Image(filePath);
                        p2i.Settings.ImageFormat = GhostScript.ImageFormat.Jpeg;
                        p2i.Settings.Dpi = 300;
                    
                        using (new WCF.Common.MultiThreading.WriteLock(locker))
                        {// после конвертации джеги производят файлы в темп-папке. Поэтому важно своевременно их уничтожать.
                            // Only page 1 is rendered, and it is written to tempFile.
                            p2i.Convert(1, tempFile);
                        }
                            // The raster code below then reads the rendered page instead of the
                            // PDF.
                            filePath = tempFile;
                        break; 

                    default:
                        throw new Exception("Неизвестный тип файла.");
                }

                Thumbnail result;
                using (Image src = Image.FromFile(filePath))
                {
                    // высчитываем пропорции
                    // выбираем ту строну, которая определит ширину и высоту
                    int w = thumbSize, h = thumbSize; float rate;
                    // The longer side gets thumbSize and the other side is thumbSize divided by
                    // the aspect ratio, truncated: 1600x1200 with thumbSize 200 gives rate 1.333
                    // and 200x150, while a square image stays 200x200.
                    if (src.Width > src.Height)
                    {
                        rate = (float)src.Width / (float)src.Height;
                        w = thumbSize;
                        h = (int)((float)thumbSize / rate);
                    }
                    else if (src.Width < src.Height)
                    {
                        rate = (float)src.Height / (float)src.Width;
                        h = thumbSize;
                        w = (int)((float)thumbSize / rate);
                    }
                    using (Image dst = src.GetThumbnailImage(w, h, null, new System.IntPtr()))
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            dst.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                            result = new Thumbnail(originalName, ms.ToArray());
                        }
                    }
                }

                return result;
            }
            finally
            {
                try
                {
                    // Deletion errors are swallowed so cleanup never replaces the returned result
                    // or the exception already in flight.
                    if (System.IO.File.Exists(tempFile)) System.IO.File.Delete(tempFile);
                }
                catch { }
            }
        }
    }
}
