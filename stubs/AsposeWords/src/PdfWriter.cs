// Stands in for Aspose.Words (commercial): saving a document as PDF. The stand-in writes the text of
// the body (paragraphs in order; a table row as its cells separated by " | ") on A4 pages with a
// TrueType font of the system (DejaVu Sans, else the first one found), through PDFsharp.
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Saving
{
    internal static class PdfWriter
    {
        private const double Margin = 56.7;
        private const double FontSize = 11;
        private static readonly object s_lock = new object();

        public static void Write(Document document, string fileName)
        {
            lock (s_lock)
            {
                GlobalFontSettings.FontResolver ??= new SystemFontResolver();
            }

            using var pdf = new PdfDocument();
            var font = new XFont(SystemFontResolver.Family, FontSize);
            PdfPage page = null;
            XGraphics graphics = null;
            var y = 0.0;
            foreach (var line in Lines(document))
            {
                foreach (var wrapped in Wrap(line, font, graphics ?? XGraphics.CreateMeasureContext(new XSize(595, 842), XGraphicsUnit.Point, XPageDirection.Downwards)))
                {
                    if (page == null || y + FontSize * 1.3 > page.Height.Point - Margin)
                    {
                        graphics?.Dispose();
                        page = pdf.AddPage();
                        // Every page is A4 here whatever the section's page setup holds, whereas
                        // Aspose.Words takes the page size and margins from each section.
                        page.Size = PdfSharp.PageSize.A4;
                        graphics = XGraphics.FromPdfPage(page);
                        y = Margin;
                    }
                    graphics.DrawString(wrapped, font, XBrushes.Black, new XPoint(Margin, y), XStringFormats.TopLeft);
                    y += FontSize * 1.3;
                }
            }
            if (page == null)
                pdf.AddPage();
            graphics?.Dispose();
            pdf.Save(fileName);
        }

        private static IEnumerable<string> Lines(Document document)
        {
            // Headers, footers and tables nested in cells are skipped here, whereas Aspose.Words
            // renders them.
            foreach (var element in document.BodyElement.ChildElements)
            {
                if (element is W.Paragraph paragraph)
                    yield return Text(paragraph);
                else if (element is W.Table table)
                    foreach (var row in table.Elements<W.TableRow>())
                        yield return string.Join(" | ", row.Elements<W.TableCell>().Select(cell => string.Join(" ", cell.Elements<W.Paragraph>().Select(Text))));
            }
        }

        private static string Text(W.Paragraph paragraph)
        {
            return string.Concat(paragraph.Descendants().Select(node => node switch
            {
                W.Text text => text.Text,
                W.TabChar => "    ",
                W.Break => " ",
                _ => string.Empty
            }));
        }

        private static IEnumerable<string> Wrap(string line, XFont font, XGraphics measure)
        {
            var width = 595 - 2 * Margin;
            var current = string.Empty;
            foreach (var word in line.Split(' '))
            {
                var candidate = current.Length == 0 ? word : current + " " + word;
                if (current.Length > 0 && measure.MeasureString(candidate, font).Width > width)
                {
                    yield return current;
                    current = word;
                }
                else
                {
                    current = candidate;
                }
            }
            yield return current;
        }

        private sealed class SystemFontResolver : IFontResolver
        {
            public const string Family = "Document Sans";
            private static readonly Lazy<byte[]> s_font = new Lazy<byte[]>(() =>
            {
                var candidates = new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") };
                var path = candidates.FirstOrDefault(File.Exists)
                           ?? new[] { "/usr/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) }
                               .Where(Directory.Exists)
                               .SelectMany(directory => Directory.EnumerateFiles(directory, "*.ttf", SearchOption.AllDirectories))
                               .FirstOrDefault()
                           ?? throw new InvalidOperationException("No TrueType font found for PDF output.");
                return File.ReadAllBytes(path);
            });

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                return new FontResolverInfo(Family);
            }

            public byte[] GetFont(string faceName)
            {
                return s_font.Value;
            }
        }
    }
}
