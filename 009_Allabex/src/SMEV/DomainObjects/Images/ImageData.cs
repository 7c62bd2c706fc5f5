/*
 * Serializable record of one image row; ImagesAdapter fills every property except LocalFile, which
 * that code leaves unset.
 */
using System;

namespace Allabex.SMEV.DomainObjects.Images
{
    [Serializable]
    public class ImageData
    {
        public int Images { get; set; }
        public int Link { get; set; }
        public Guid RowID { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
        public DateTime Date { get; set; }
        public string LocalFile { get; set; }
    }
}
