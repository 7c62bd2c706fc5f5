/*
 * A serializable record of one image: its Images and Link numbers, row Guid, path, file name, date
 * and local file, with no behavior.
 */
using System;

namespace Allabex.SMU.DomainObjects.Smev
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
