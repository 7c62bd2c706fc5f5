/*
 * Bundles one upload's TransferFileInfo with the Rewrite and Zip flags. The constructor makes
 * FileInfo non-null from the start.
 */
using System;
using System.IO;

namespace Allabex.WCF.UploadService.Common
{
    [Serializable]
    public class UploadFileParams
    {
        public UploadFileParams()
        {
            FileInfo = new TransferFileInfo();
        }

        public TransferFileInfo FileInfo { get; set; }
        public bool Rewrite { get; set; }
        public bool Zip { get; set; }
    }
}
