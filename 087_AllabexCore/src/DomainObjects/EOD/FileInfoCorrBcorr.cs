using System;

namespace Allabex.Core.DomainObjects.EOD
{
    /// <summary>
    /// A file of a document together with the document it belongs to and the accounts of the
    /// document (correspondent account Corr and the bank's correspondent account Bcorr), as the
    /// client lists the files to archive.
    /// </summary>
    [Serializable]
    public class FileInfoCorrBcorr
    {
        /// <summary>
        /// Name of the file as the user sees it.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Path of the file in the file storage.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Link of the document the file belongs to.
        /// </summary>
        public string DocLink { get; set; }

        public string Corr { get; set; }

        public string Bcorr { get; set; }
    }
}
