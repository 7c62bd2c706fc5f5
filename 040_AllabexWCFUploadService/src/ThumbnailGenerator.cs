/*
 * Produces a small JPEG preview of an uploaded file and returns it under the file's original name.
 * CreateThumbnail chooses a path by extension: Word files yield null, and common raster formats
 * are read directly. For a PDF, the first page is first rendered at 300 dpi to a temporary JPEG
 * under a lock shared by all instances. The image is then scaled so its longer side equals
 * thumbSize. Failures are rethrown wrapped with the path, and the temporary file is always
 * removed.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

using Allabex.WCF.Common.MultiThreading;
using Allabex.WCF.UploadService.Common;

namespace Allabex.WCF.UploadService
{
	/// <summary>
	/// Представляет генератор миниатюр.
	/// </summary>
	public class ThumbnailGenerator
	{
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public ThumbnailGenerator()
		{
			TempDir = Path.GetTempPath();
		}

		private string tmpDirectory;

		/// <summary>
		/// Временный каталог.
		/// </summary>
		public string TempDir
		{
			get { return tmpDirectory; }
			set { tmpDirectory = value; }
		}

		/// <summary>
		/// Static, so PDF rendering is serialized across all generator instances.
		/// </summary>
		private static ReaderWriterLockSlim locker = LockerFactory.GetLocker();

		/// <summary>
		/// Создает миниатюру для указанного типа файла.
		/// </summary>
		/// <param name="filePath">Полный путь к файлу.</param>
		/// <param name="thumbSize">Конечный размер.</param>
		public Thumbnail CreateThumbnail(string filePath, int thumbSize)
		{
			// A PDF page is rendered to this random temporary name, which is removed after the
			// preview is built or has failed.
			string tmpFile = Path.Combine(TempDir, Path.GetRandomFileName());
			// Taken before filePath may be replaced by the temporary file, so the result keeps the
			// uploaded name.
			string originalName = Path.GetFileName(filePath);
			try
			{
				string ext = Path.GetExtension(filePath).TrimStart('.').ToUpper();
				switch (ext)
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
						break;
					case "PDF":
						GhostScript.Pdf2Image pdfConverter = new GhostScript.Pdf2Image(filePath);
						pdfConverter.Settings.ImageFormat = GhostScript.ImageFormat.JPG;
						pdfConverter.Settings.Dpi = 300;
						using (new WriteLock(locker))
						{
							pdfConverter.Convert(1, tmpFile);
						}
						filePath = tmpFile;
						break;
					default:
						throw new Exception("Неизвестный тип файла.");
				}

				Thumbnail thumb;

				using (Image img = Image.FromFile(filePath))
				{
					int width = thumbSize;
					int height = thumbSize;
					// Example: an 800x400 image with thumbSize 100 gives rate 2, so the preview is
					// 100x50. The cast truncates, and a square image keeps thumbSize on both
					// sides.
					if (img.Width > img.Height)
					{
						float rate = (float)img.Width / img.Height;
						width = thumbSize;
						height = (int)(thumbSize / rate);
					}
					else if (img.Width < img.Height)
					{
						float rate = (float)img.Height / img.Width;
						height = thumbSize;
						width = (int)(thumbSize / rate);
					}

					using (Image thumb1 = img.GetThumbnailImage(width, height, null, IntPtr.Zero))
					{
						using (MemoryStream thumbStream = new MemoryStream())
						{
							thumb1.Save(thumbStream, ImageFormat.Jpeg);
							thumb = new Thumbnail(originalName, thumbStream.ToArray());
						}
					}
				}

				return thumb;
			}
			catch (Exception ex)
			{
				// For a PDF this message shows the temporary path, since filePath was reassigned.
				throw new Exception(string.Format("Ошибка при генерации миниатюры файла \"{0}\".", filePath), ex);
			}
			finally
			{
				try
				{
					// Errors here are swallowed, so cleanup cannot hide the result or the original
					// exception.
					if ((!string.IsNullOrEmpty(tmpFile)) && File.Exists(tmpFile))
						File.Delete(tmpFile);
				}
				catch (Exception)
				{

				}
			}
		}
	}
}
