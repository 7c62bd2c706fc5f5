/*
 * Maps upload file descriptions and file parts between the JSO types of the HTTP side and the
 * common transfer DTOs, copying each property across. Going out, the version and the attributes
 * become strings. Coming in, they are parsed back, so text that the Version constructor or
 * Enum.Parse cannot read throws. Incoming objects must not be null, while an outgoing null stays
 * null.
 */
using System;
using Allabex.UploadService.JSO;
using Allabex.WCF.UploadService.Common;

namespace Allabex.UploadService
{
    /// <summary>
    /// Converts between the HTTP (JSO) objects and the common upload DTOs, property by property.
    /// </summary>
    public static class ObjectConverter
    {
        /// <summary>
        /// Null maps to null.
        /// </summary>
        public static UploadFileInfo ToJSO(this TransferFileInfo obj)
        {
            if (obj == null)
                return null;
            return new UploadFileInfo
            {
                FileName = obj.FileName,
                Version = obj.Version?.ToString(),
                Checksum = obj.Checksum,
                Attributes = obj.Attributes.ToString(),
                Size = obj.Size,
                CreationTime = obj.CreationTime,
                LastWriteTime = obj.LastWriteTime,
                LastAccessTime = obj.LastAccessTime,
                LoadCompleted = obj.LoadCompleted
            };
        }

        /// <summary>
        /// Attributes are parsed from their names, e.g. "ReadOnly, Hidden"; blank leaves none.
        /// </summary>
        public static TransferFileInfo ToCOM(this UploadFileInfo jso)
        {
            if (jso == null)
                throw new ArgumentNullException(nameof(jso));
            var obj = new TransferFileInfo
            {
                FileName = jso.FileName,
                Version = String.IsNullOrWhiteSpace(jso.Version) ? null : new Version(jso.Version),
                Checksum = jso.Checksum,
                Size = jso.Size,
                CreationTime = jso.CreationTime,
                LastWriteTime = jso.LastWriteTime,
                LastAccessTime = jso.LastAccessTime,
                LoadCompleted = jso.LoadCompleted
            };
            // Attributes are set after the initializer so that blank text keeps the default value.
            // The parse matches names case-sensitively and throws on an unknown name.
            if (!String.IsNullOrWhiteSpace(jso.Attributes))
                obj.Attributes = (System.IO.FileAttributes)Enum.Parse(typeof(System.IO.FileAttributes), jso.Attributes);
            return obj;
        }

        /// <summary>
        /// The byte range, the zipped flag, the content and the final flag are copied unchanged,
        /// with no check of the range.
        /// </summary>
        public static FilePartContent ToCOM(this FilePart jso)
        {
            if (jso == null)
                throw new ArgumentNullException(nameof(jso));
            return new FilePartContent
            {
                FileName = jso.FileName,
                BeginByte = jso.BeginByte,
                EndByte = jso.EndByte,
                Zipped = jso.Zipped,
                Content = jso.Content,
                IsFinal = jso.IsFinal
            };
        }
    }
}
