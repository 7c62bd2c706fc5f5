/*
 * Tests PDFViewerCtrl on a small PDF built by hand. The toolkit is initialised once in the static
 * constructor. The assembly attribute makes this assembly's tests run one at a time. WritePdf
 * emits numbered objects and then an xref table of their byte offsets, so the file is a valid PDF.
 * Click fires a toolbar tool through the private manager's OnToolClick and then lets Pump process
 * the events it caused. FindPicture looks through the control tree for the picture that shows the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using Allabex.Core.Chips.Pdf.Mono;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.Updater.Tests
{
	public class PdfViewerTests
	{
		static PdfViewerTests()
		{
			MonoApplication.Init();
		}

		private static void Pump()
		{
			// At most 50 iterations, so events that keep posting more cannot hang the test.
			for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
				Gtk.Application.RunIteration(false);
		}

		/// <summary>
		/// A PDF of two pages: 200x100 pt with a black square at its top left, and 300x150 pt.
		/// </summary>
		private static void WritePdf(string file)
		{
			// Black fill of a 30x30 rectangle at x 10, y 60. PDF's y grows upwards, so on the 100
			// pt page the square spans 10 to 40 from the top.
			string square = "0 0 0 rg 10 60 30 30 re f";
			var objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [3 0 R 5 0 R] /Count 2 >>",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Contents 4 0 R >>",
				"<< /Length " + square.Length + " >>\nstream\n" + square + "\nendstream",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 150] >>"
			};
			var pdf = new StringBuilder("%PDF-1.4\n");
			var offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				// Offsets are builder lengths; these equal byte offsets only because all the text
				// is ASCII and is written as ASCII.
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			// The position where the xref starts, which startxref must give.
			int xref = pdf.Length;
			// Entry 0 is the free list head, so the table and /Size count one more than the
			// objects.
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			File.WriteAllText(file, pdf.ToString(), Encoding.ASCII);
		}

		private static PictureView FindPicture(MonoControl control)
		{
			foreach (MonoControl child in control.Controls)
			{
				// Depth-first: the first PictureView found under any child is returned.
				var picture = child as PictureView ?? FindPicture(child);
				if (picture != null)
					return picture;
			}
			return null;
		}

		private static void Click(PDFViewerCtrl viewer, string key)
		{
			var manager = (ToolbarsManager)typeof(PDFViewerCtrl).GetField("ultraToolbarsManager1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
			ToolBase tool = manager.Toolbars[0].Tools[key];
			// OnToolClick is non-public, so the click is raised by reflection with the tool's
			// arguments.
			typeof(ToolbarsManager).GetMethod("OnToolClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { new ToolClickEventArgs(tool) });
			Pump();
		}

		[Fact]
		public void Viewer_OpensPagesZoomsAndRotatesAPdf()
		{
			using (var dir = new TempDir())
			{
				string file = Path.Combine(dir.Path, "try.pdf");
				WritePdf(file);
				var form = new MonoForm { Text = "PDF", Size = new Size(640, 480) };
				var viewer = new PDFViewerCtrl { AppTitle = "Test", Dock = MonoDockStyle.Fill };
				form.Controls.Add(viewer);
				form.Show();
				Pump();

				Assert.True(viewer.LoadPDF(file, "try.pdf"));
				Pump();
				Assert.Equal(2, viewer.PageCount);
				var page = (Bitmap)FindPicture(viewer).Image;
				Assert.Equal(new Size(200, 100), page.Size);
				// At one pixel per point, pixel (20,20) lies inside the square and (150,80) lies
				// outside it.
				Assert.Equal(Color.Black.ToArgb(), page.GetPixel(20, 20).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(150, 80).ToArgb());

				Click(viewer, "btnZoomIn");
				// 266x133 equals 200x100 scaled by 4/3 with the fractions dropped.
				Assert.Equal(new Size(266, 133), FindPicture(viewer).Image.Size);

				Click(viewer, "btnRotateRight");
				var rotated = (Bitmap)FindPicture(viewer).Image;
				Assert.Equal(new Size(133, 266), rotated.Size);
				// Turning right moves the top-left square to the top-right: a point 27 in from the
				// top left now sits at x 133-27, y 27.
				Assert.Equal(Color.Black.ToArgb(), rotated.GetPixel(133 - 27, 27).ToArgb());

				Click(viewer, "btnNext");
				// Page 2 is 300x150; at the same scale it is 400x200, and kept turned it is
				// 200x400.
				Assert.Equal(new Size(200, 400), FindPicture(viewer).Image.Size);

				viewer.Clean();
				form.Close();
				Pump();
			}
		}

		[Fact]
		public void Viewer_RefusesAFileThatIsNoPdf()
		{
			using (var dir = new TempDir())
			{
				var viewer = new PDFViewerCtrl();
				// Text that is not a PDF raises InvalidDataException, a missing file raises
				// FileNotFoundException, and neither leaves pages loaded.
				Assert.Throws<InvalidDataException>(() => viewer.LoadPDF(dir.Write("not.pdf", "plain text"), "not.pdf"));
				Assert.Throws<FileNotFoundException>(() => viewer.LoadPDF(Path.Combine(dir.Path, "missing.pdf"), "missing.pdf"));
				Assert.Equal(0, viewer.PageCount);
			}
		}
	}
}
