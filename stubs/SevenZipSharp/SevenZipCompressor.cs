// Stands in for SevenZipSharp's SevenZipCompressor: the native 7-Zip codecs are not available, so
// the directory's files are written into a zip archive (System.IO.Compression) whatever format is set.
using System.IO;
using System.IO.Compression;

namespace SevenZip
{
    public class SevenZipCompressor
    {
        public OutArchiveFormat ArchiveFormat { get; set; } = OutArchiveFormat.SevenZip;

        public CompressionLevel CompressionLevel { get; set; } = CompressionLevel.Normal;

        public CompressionMethod CompressionMethod { get; set; } = CompressionMethod.Lzma;

        /// <summary>
        /// Packs the files of the directory (and of its subdirectories when recursion is set) into
        /// the archive, under their paths relative to the directory; an existing archive is replaced.
        /// </summary>
        public void CompressDirectory(string directory, string archiveName, bool recursion)
        {
            var root = Path.GetFullPath(directory);
            var files = Directory.GetFiles(root, "*", recursion ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            var level = CompressionLevel == CompressionLevel.None
                ? System.IO.Compression.CompressionLevel.NoCompression
                : CompressionLevel == CompressionLevel.Fast || CompressionLevel == CompressionLevel.Low
                    ? System.IO.Compression.CompressionLevel.Fastest
                    : System.IO.Compression.CompressionLevel.Optimal;
            if (File.Exists(archiveName))
                File.Delete(archiveName);
            using (var archive = ZipFile.Open(archiveName, ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    var entryName = file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                    archive.CreateEntryFromFile(file, entryName, level);
                }
            }
        }
    }
}
