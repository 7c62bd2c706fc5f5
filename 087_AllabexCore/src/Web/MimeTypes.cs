/*
 * Finds a file's MIME type from its extension by looking it up in a fixed, case-insensitive table,
 * falling back to the generic binary type for anything the table lacks.
 */
using System;
using System.Collections.Generic;

namespace Allabex.Core.Web
{
    /// <summary>
    /// MIME types of files by their extension.
    /// </summary>
    public static class MimeTypes
    {
        /// <summary>
        /// Keys are stored without a dot and matched ignoring case, so "PDF" and "pdf" find the
        /// same entry; some extensions share one type, such as htm and html, or jpg and jpeg.
        /// </summary>
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "txt", "text/plain" }, { "csv", "text/csv" }, { "xml", "text/xml" }, { "htm", "text/html" }, { "html", "text/html" },
            { "json", "application/json" }, { "pdf", "application/pdf" }, { "zip", "application/zip" }, { "rtf", "application/rtf" },
            { "doc", "application/msword" }, { "dot", "application/msword" },
            { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "dotx", "application/vnd.openxmlformats-officedocument.wordprocessingml.template" },
            { "xls", "application/vnd.ms-excel" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "odt", "application/vnd.oasis.opendocument.text" }, { "ods", "application/vnd.oasis.opendocument.spreadsheet" },
            { "png", "image/png" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "gif", "image/gif" }, { "bmp", "image/bmp" },
            { "tif", "image/tiff" }, { "tiff", "image/tiff" }, { "svg", "image/svg+xml" }, { "sig", "application/pkcs7-signature" }
        };

        /// <summary>
        /// The MIME type of the extension (with or without its dot); an unknown one gives "application/octet-stream".
        /// </summary>
        public static string GetMimeType2(string extension)
        {
            // Null becomes an empty string because TryGetValue throws on a null key; TrimStart
            // removes every leading dot, so ".PNG" becomes "PNG", matches "png" and gives
            // "image/png", while "..txt" still gives "text/plain".
            return Types.TryGetValue((extension ?? string.Empty).TrimStart('.'), out var type) ? type : "application/octet-stream";
        }
    }
}
