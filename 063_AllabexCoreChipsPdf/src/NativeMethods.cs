/*
 * Gives MuPDF-style handle calls on top of PDFium. A context starts PDFium once. A stream is a
 * file's bytes copied into native memory behind a length prefix, and a document is opened straight
 * from that memory. LoadPage hands out a native page head and keeps the matching PDFium page
 * handle in a shared map that FreePage and RunPage look up. Pixmaps are PDFium bitmaps, and a draw
 * device only remembers its pixmap so that RunPage can render the mapped page into it. A stream
 * has to stay open while its document is open, because PDFium reads from that memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Allabex.Core.Chips.Pdf {
	/// <summary>
	/// The MuPDF calls of the viewer (context, stream, document, page, pixmap, draw device),
	/// carried out by PDFium (libpdfium.so from the bblanchon.PDFium.Linux package): Debian's
	/// MuPDF is a static library with another API, so the old MuPDF entry points are kept here
	/// and routed to PDFium. Pixmaps hold RGBA samples, four bytes a pixel, as MuPDF's do.
	/// </summary>
	internal static class NativeMethods {
		private const string PdfiumDll = "pdfium";

		/// <summary>
		/// PDFium's BGRA bitmap format. RunPage's reverse-byte-order flag makes the rendered bytes
		/// come out as RGBA.
		/// </summary>
		private const int FPDFBitmap_BGRA = 4;
		/// <summary>
		/// Render flags passed together in RunPage: draw annotations, and swap the red and blue
		/// bytes.
		/// </summary>
		private const int FPDF_ANNOT = 0x01;
		private const int FPDF_REVERSE_BYTE_ORDER = 0x10;

		/// <summary>
		/// Guards the one-time initialisation flag and the page map, so concurrent callers cannot
		/// both initialise PDFium or corrupt the dictionary.
		/// </summary>
		private static readonly object s_sync = new object();
		private static bool s_initialized;
		// PDFium page handles behind the page heads that LoadPage hands out.
		private static readonly Dictionary<IntPtr, IntPtr> s_pages = new Dictionary<IntPtr, IntPtr>();
		// The device colour spaces by name; the handle is the PDFium bitmap format they draw in.
		private static readonly Dictionary<string, IntPtr> s_colorSpaces = new Dictionary<string, IntPtr> {
			{ "DeviceRGB", new IntPtr(FPDFBitmap_BGRA) }
		};

		/// <summary>
		/// Holds no state. Its GCHandle only gives the caller a distinct non-zero handle, which
		/// FreeContext releases.
		/// </summary>
		private sealed class Context {
		}

		/// <summary>
		/// Lets the device handle carry the pixmap that RunPage draws into.
		/// </summary>
		private sealed class DrawDevice {
			public IntPtr Pixmap;
		}

		/// <summary>
		/// Mirrors PDFium's matrix and rectangle structs field for field. Sequential layout keeps
		/// the field order when they are passed by ref.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct FS_MATRIX {
			public float a, b, c, d, e, f;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct FS_RECTF {
			public float left, top, right, bottom;
		}

		#region PDFium

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern void FPDF_InitLibrary();

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern uint FPDF_GetLastError();

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr FPDF_LoadMemDocument(IntPtr dataBuf, int size, string password);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern void FPDF_CloseDocument(IntPtr document);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDF_GetPageCount(IntPtr document);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr FPDF_LoadPage(IntPtr document, int pageIndex);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern void FPDF_ClosePage(IntPtr page);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDF_GetPageBoundingBox(IntPtr page, out FS_RECTF rect);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDFPage_GetRotation(IntPtr page);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern void FPDFBitmap_Destroy(IntPtr bitmap);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr FPDFBitmap_GetBuffer(IntPtr bitmap);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDFBitmap_GetWidth(IntPtr bitmap);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDFBitmap_GetHeight(IntPtr bitmap);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern int FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);

		[DllImport(PdfiumDll, CallingConvention = CallingConvention.Cdecl)]
		private static extern void FPDF_RenderPageBitmapWithMatrix(IntPtr bitmap, IntPtr page, ref FS_MATRIX matrix, ref FS_RECTF clipping, int flags);

		#endregion

		#region Context and stream

		public static IntPtr NewContext() {
			lock (s_sync) {
				// Only the first context initialises PDFium. Later contexts find the flag set
				// under the lock and skip the call.
				if (!s_initialized) {
					FPDF_InitLibrary();
					s_initialized = true;
				}
			}
			// The handle keeps the Context object alive until FreeContext frees it. Freeing the
			// same handle twice is not allowed.
			return GCHandle.ToIntPtr(GCHandle.Alloc(new Context()));
		}

		public static void FreeContext(IntPtr context) {
			GCHandle.FromIntPtr(context).Free();
		}

		/// <summary>
		/// Opens a file as a stream: its bytes in native memory, after an 8-byte length.
		/// </summary>
		public static IntPtr OpenFile(IntPtr context, string fileName) {
			byte[] data = File.ReadAllBytes(fileName);
			// Example: a 1000-byte file gives a 1008-byte block, with 1000 written at offset 0 and
			// the file's bytes starting at offset 8.
			IntPtr stream = Marshal.AllocHGlobal(data.Length + 8);
			Marshal.WriteInt64(stream, data.Length);
			Marshal.Copy(data, 0, stream + 8, data.Length);
			return stream;
		}

		public static void CloseStream(IntPtr stream) {
			Marshal.FreeHGlobal(stream);
		}

		#endregion

		#region Document and page

		public static IntPtr OpenDocumentStream(IntPtr context, IntPtr stream) {
			// Reads back the prefix that OpenFile wrote. PDFium takes the size as an int.
			int length = (int)Marshal.ReadInt64(stream);
			// No password is given, so when PDFium cannot open a file the exception carries
			// PDFium's last error code.
			IntPtr document = FPDF_LoadMemDocument(stream + 8, length, null);
			if (document == IntPtr.Zero)
				throw new InvalidDataException(string.Format("cannot open document (PDFium error {0})", FPDF_GetLastError()));
			return document;
		}

		public static void CloseDocument(IntPtr document) {
			FPDF_CloseDocument(document);
		}

		public static int CountPages(IntPtr document) {
			return FPDF_GetPageCount(document);
		}

		/// <summary>
		/// Loads a page and returns its head (<see cref="MuStruct.NativePage"/>): the media box
		/// (cut to the crop box) with the smaller corner first, and the page's rotation.
		/// </summary>
		public static IntPtr LoadPage(IntPtr document, int number) {
			IntPtr handle = FPDF_LoadPage(document, number);
			if (handle == IntPtr.Zero)
				throw new InvalidDataException(string.Format("cannot load page {0} (PDFium error {1})", number, FPDF_GetLastError()));
			FS_RECTF box;
			FPDF_GetPageBoundingBox(handle, out box);
			// Min and Max put the smaller corner first, whatever order PDFium reports. Example:
			// left 0, top 842, right 595, bottom 0 becomes Left 0, Top 0, Right 595, Bottom 842.
			// The rotation arrives in quarter turns, so 1 becomes 90 degrees.
			var head = new MuStruct.NativePage {
				MediaBox = new MuStruct.Rectangle {
					Left = Math.Min(box.left, box.right),
					Top = Math.Min(box.top, box.bottom),
					Right = Math.Max(box.left, box.right),
					Bottom = Math.Max(box.top, box.bottom)
				},
				Rotate = FPDFPage_GetRotation(handle) * 90
			};
			// The head is copied into native memory. Its address is both the page handle callers
			// get and the key that finds the PDFium page later.
			IntPtr page = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MuStruct.NativePage)));
			Marshal.StructureToPtr(head, page, false);
			lock (s_sync)
				s_pages.Add(page, handle);
			return page;
		}

		public static void FreePage(IntPtr document, IntPtr page) {
			IntPtr handle;
			lock (s_sync) {
				// A page that did not come from LoadPage, or was already freed, throws
				// KeyNotFoundException here, before anything is closed.
				handle = s_pages[page];
				s_pages.Remove(page);
			}
			FPDF_ClosePage(handle);
			Marshal.FreeHGlobal(page);
		}

		#endregion

		#region Pixmap and drawing

		public static IntPtr FindDeviceColorSpace(IntPtr context, string name) {
			IntPtr colorSpace;
			// Only "DeviceRGB" is known. Any other name gives IntPtr.Zero, which NewPixmap
			// rejects.
			return s_colorSpaces.TryGetValue(name, out colorSpace) ? colorSpace : IntPtr.Zero;
		}

		public static IntPtr NewPixmap(IntPtr context, IntPtr colorSpace, int width, int height) {
			if (colorSpace == IntPtr.Zero)
				throw new ArgumentException("unknown colour space", "colorSpace");
			// The colour space handle is used directly as the bitmap format. With no buffer given,
			// PDFium allocates one with rows of width*4 bytes. Example: 100x50 gives a stride of
			// 400 and 20000 bytes.
			IntPtr pixmap = FPDFBitmap_CreateEx(width, height, colorSpace.ToInt32(), IntPtr.Zero, width * 4);
			if (pixmap == IntPtr.Zero)
				throw new OutOfMemoryException(string.Format("cannot create a pixmap of {0}x{1}", width, height));
			return pixmap;
		}

		/// <summary>
		/// Sets every byte of the pixmap's samples to the value.
		/// </summary>
		public static void ClearPixmap(IntPtr context, IntPtr pixmap, int value) {
			// Only the low byte of the value is used, repeated into all four channels. Example:
			// 255 gives 0xFFFFFFFF (opaque white), and 0x1FF also gives 0xFF.
			uint b = (uint)(value & 0xff);
			FPDFBitmap_FillRect(pixmap, 0, 0, FPDFBitmap_GetWidth(pixmap), FPDFBitmap_GetHeight(pixmap), b << 24 | b << 16 | b << 8 | b);
		}

		public static IntPtr GetSamples(IntPtr context, IntPtr pixmap) {
			// The buffer belongs to the bitmap and is valid only until DropPixmap.
			return FPDFBitmap_GetBuffer(pixmap);
		}

		public static void DropPixmap(IntPtr context, IntPtr pixmap) {
			FPDFBitmap_Destroy(pixmap);
		}

		public static IntPtr NewDrawDevice(IntPtr context, IntPtr pixmap) {
			return GCHandle.ToIntPtr(GCHandle.Alloc(new DrawDevice { Pixmap = pixmap }));
		}

		public static void FreeDevice(IntPtr device) {
			GCHandle.FromIntPtr(device).Free();
		}

		/// <summary>
		/// Draws the page (with its annotations) through the matrix onto the device's pixmap, in
		/// RGBA byte order.
		/// </summary>
		public static void RunPage(IntPtr document, IntPtr page, IntPtr device, ref MuStruct.Matrix ctm, IntPtr cookie) {
			IntPtr handle;
			lock (s_sync)
				handle = s_pages[page];
			IntPtr pixmap = ((DrawDevice)GCHandle.FromIntPtr(device).Target).Pixmap;
			// Copies the six coefficients in the same order, since both matrices map x' = a*x +
			// c*y + e and y' = b*x + d*y + f.
			var matrix = new FS_MATRIX { a = ctm.A, b = ctm.B, c = ctm.C, d = ctm.D, e = ctm.E, f = ctm.F };
			// The clip covers the whole bitmap, so only the pixmap's size limits what is drawn.
			// The cookie argument is not used.
			var clip = new FS_RECTF { left = 0, top = 0, right = FPDFBitmap_GetWidth(pixmap), bottom = FPDFBitmap_GetHeight(pixmap) };
			FPDF_RenderPageBitmapWithMatrix(pixmap, handle, ref matrix, ref clip, FPDF_ANNOT | FPDF_REVERSE_BYTE_ORDER);
		}

		#endregion
	}
}
