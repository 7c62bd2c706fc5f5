/*
 * Picks a MIME type for a file name by looking up its extension in a fixed table, falling back to
 * application/octet-stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Allabex.SMEV.WS.Smev3.Utils
{
    /// <summary>
    /// MIME type of a file by its extension; application/octet-stream when unknown.
    /// </summary>
    public static class MimeMapping
    {
        /// <summary>
        /// Returned for names without an extension or with one the table lacks.
        /// </summary>
        private const string DEFAULT = "application/octet-stream";

        /// <summary>
        /// Keys include the leading dot, as Path.GetExtension returns it, and compare ignoring
        /// case, so report.PDF gives application/pdf.
        /// </summary>
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".xml", "text/xml" },
            { ".txt", "text/plain" },
            { ".htm", "text/html" },
            { ".html", "text/html" },
            { ".pdf", "application/pdf" },
            { ".zip", "application/x-zip-compressed" },
            { ".rar", "application/x-rar-compressed" },
            { ".7z", "application/x-7z-compressed" },
            { ".sig", "application/pkcs7-signature" },
            { ".p7s", "application/pkcs7-signature" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".odt", "application/vnd.oasis.opendocument.text" },
            { ".ods", "application/vnd.oasis.opendocument.spreadsheet" },
            { ".rtf", "application/rtf" },
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
            { ".gif", "image/gif" },
            { ".tif", "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".bmp", "image/bmp" }
        };

        public static string GetMimeMapping(string fileName)
        {
            // Null is refused here, because Path.GetExtension would return null and the dictionary
            // lookup would then throw on a null key.
            if (fileName == null) throw new ArgumentNullException(nameof(fileName));

            // Only the last extension counts: archive.tar.gz looks up .gz, which is not listed,
            // and gets the default. A name with no dot yields an empty extension and also gets the
            // default.
            return Types.TryGetValue(Path.GetExtension(fileName), out var mimeType) ? mimeType : DEFAULT;
        }
    }
}
