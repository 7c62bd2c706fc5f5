/*
 * Holds shared string constants for naming temporary transfer files, transfer info files and
 * thumbnails, and the prefix used in file links.
 */
namespace Allabex.WCF.UploadService.Common
{
    public static class UploadServiceConstants
    {
        public static readonly string TempTransferFilePrefix = "~$";
        public static readonly string TempTransferFileExtention = ".file";
        public static readonly string TransferInfoFileExtention = ".inf0";
        public static readonly string ThumbnailFileExtention = ".thumb.jpg";
        /// <summary>
        /// {0} is a format placeholder that sits between .thumb and .jpg.
        /// </summary>
        public static readonly string ThumbnailFileExtentionFormat = ".thumb{0}.jpg";
        public static readonly string FileLinkPrefix = "UPLOADS";
    }
}
