// Stands in for FileTypeChecker.FileTypeValidator of the File.TypeChecker library: recognises a file by
// its leading bytes among the common document, image and archive types.
namespace FileTypeChecker
{
    public static class FileTypeValidator
    {
        private const int HeaderLength = 64;

        /// <summary>
        /// Only these types are known here. A file of any other type counts as unrecognised, even
        /// where the File.TypeChecker library itself would recognise it.
        /// </summary>
        private static readonly List<FileType> KnownTypes = new List<FileType>
        {
            new FileType("Portable Document Format", "pdf", 0, new byte[] { 0x25, 0x50, 0x44, 0x46 }),
            new FileType("ZIP", "zip", 0, new byte[] { 0x50, 0x4B, 0x03, 0x04 }, new byte[] { 0x50, 0x4B, 0x05, 0x06 }),
            new FileType("7-Zip", "7z", 0, new byte[] { 0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C }),
            new FileType("RAR", "rar", 0, new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07 }),
            new FileType("GZIP", "gz", 0, new byte[] { 0x1F, 0x8B }),
            new FileType("Portable Network Graphics", "png", 0, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }),
            new FileType("JPEG", "jpg", 0, new byte[] { 0xFF, 0xD8, 0xFF }),
            new FileType("Graphics Interchange Format", "gif", 0, "GIF87a"u8.ToArray(), "GIF89a"u8.ToArray()),
            new FileType("Tagged Image File Format", "tif", 0, new byte[] { 0x49, 0x49, 0x2A, 0x00 }, new byte[] { 0x4D, 0x4D, 0x00, 0x2A }),
            new FileType("Bitmap", "bmp", 0, new byte[] { 0x42, 0x4D }),
            new FileType("Microsoft Office 97-2003 document", "doc", 0, new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }),
            new FileType("Rich Text Format", "rtf", 0, "{\\rtf"u8.ToArray()),
            new FileType("Windows executable", "exe", 0, new byte[] { 0x4D, 0x5A }),
        };

        public static bool IsTypeRecognizable(byte[] data) => Find(data) != null;

        public static bool IsTypeRecognizable(Stream stream) => Find(ReadHeader(stream)) != null;

        /// <summary>
        /// The type of the file in the stream; throws when it is not recognised.
        /// </summary>
        public static IFileType GetFileType(Stream stream)
        {
            return Find(ReadHeader(stream)) ?? throw new TypeNotFoundException();
        }

        private static FileType Find(byte[] data)
        {
            return data == null ? null : KnownTypes.FirstOrDefault(type => type.Matches(data));
        }

        private static byte[] ReadHeader(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            var position = stream.CanSeek ? stream.Position : 0;
            var buffer = new byte[HeaderLength];
            var read = 0;
            while (read < buffer.Length)
            {
                var count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0) break;
                read += count;
            }
            if (stream.CanSeek) stream.Position = position;
            return buffer.AsSpan(0, read).ToArray();
        }
    }

    public class TypeNotFoundException : Exception
    {
        public TypeNotFoundException() : base("Type of the file was not recognised.")
        {
        }
    }
}
