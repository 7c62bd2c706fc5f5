using System;
using System.IO;
using System.Text;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Checks of PDF files.
    /// </summary>
    public static class PdfUtils
    {
        /// <summary>
        /// The file ends as a PDF must: its last kilobyte holds the cross-reference's start ("startxref") and
        /// the end-of-file mark ("%%EOF") after it.
        /// </summary>
        public static bool HasValidTrailer(string fileName)
        {
            using var stream = File.OpenRead(fileName);
            var length = (int)Math.Min(1024, stream.Length);
            stream.Seek(-length, SeekOrigin.End);
            var buffer = new byte[length];
            stream.ReadExactly(buffer, 0, length);
            var tail = Encoding.ASCII.GetString(buffer);
            var startXref = tail.LastIndexOf("startxref", StringComparison.Ordinal);
            return startXref >= 0 && tail.IndexOf("%%EOF", startXref, StringComparison.Ordinal) > startXref;
        }
    }
}
