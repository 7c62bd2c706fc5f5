using SharpCompress.Archives.SevenZip;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content
{
    public abstract partial class Smev3XmlFormat
    {
        /// <summary>
        /// Collects the ".xml" entries (in any case) of a 7z archive, as the zip reader does; folders
        /// and other files are skipped, and an entry keeps its path inside the archive as its name.
        /// </summary>
        private static async Task GetAttachmentSevenZipXmlDocumentsAsync(Stream sevenZipStream, List<AttachmentData> attachmentDatas)
        {
            using var archive = SevenZipArchive.Open(sevenZipStream);

            foreach (var entry in archive.Entries)
            {
                if (entry.IsDirectory) continue;
                if (!".xml".Equals(Path.GetExtension(entry.Key), StringComparison.OrdinalIgnoreCase)) continue;

                using var entryStream = entry.OpenEntryStream();
                using var fileStream = new MemoryStream();
                await entryStream.CopyToAsync(fileStream).ConfigureAwait(false);
                attachmentDatas.Add(new AttachmentData() { FileName = entry.Key, Data = fileStream.ToArray() });
            }
        }
    }
}
