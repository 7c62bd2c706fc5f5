// Part of the DevExpress stand-in: writes lines of text as PDF pages (PDFsharp, a system TrueType font).
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace MKS;

internal static class TextPdf
{
    private const double FontSize = 10, Margin = 40;
    private static readonly object s_lock = new();

    /// <summary>
    /// Each list of lines starts a new page and runs on to more pages as needed.
    /// </summary>
    public static void Write(IEnumerable<List<string>> pages, Stream stream)
    {
        lock (s_lock)
            GlobalFontSettings.FontResolver ??= new SystemFontResolver();
        using var document = new PdfDocument();
        var font = new XFont(SystemFontResolver.Family, FontSize);
        foreach (var lines in pages.DefaultIfEmpty([]))
        {
            PdfPage page = null;
            XGraphics graphics = null;
            var y = 0.0;
            foreach (var line in lines.DefaultIfEmpty(""))
            {
                if (page == null || y + FontSize * 1.3 > page.Height.Point - Margin)
                {
                    graphics?.Dispose();
                    page = document.AddPage();
                    graphics = XGraphics.FromPdfPage(page);
                    y = Margin;
                }
                graphics.DrawString(line, font, XBrushes.Black, new XPoint(Margin, y + FontSize));
                y += FontSize * 1.3;
            }
            graphics?.Dispose();
        }
        document.Save(stream, false);
    }

    private sealed class SystemFontResolver : IFontResolver
    {
        public const string Family = "Document Sans";
        private static readonly Lazy<byte[]> s_font = new(() =>
        {
            var path = new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") }.FirstOrDefault(File.Exists)
                       ?? new[] { "/usr/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) }.Where(Directory.Exists)
                           .SelectMany(directory => Directory.EnumerateFiles(directory, "*.ttf", SearchOption.AllDirectories)).FirstOrDefault()
                       ?? throw new InvalidOperationException("No TrueType font found for PDF output.");
            return File.ReadAllBytes(path);
        });

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new(Family);

        public byte[] GetFont(string faceName) => s_font.Value;
    }
}
