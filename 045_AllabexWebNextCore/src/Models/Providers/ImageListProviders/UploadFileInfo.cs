/*
 * Carries one transferred file's data: its transfer info and path, fixed at creation, and a URL,
 * relative path, link and document name that stay settable.
 */
using Allabex.WCF.UploadService.Common;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders
{
    public class UploadFileInfo
    {
        public string Url { get; set; }

        public TransferFileInfo FileInfo { get; init; }

        public string FilePath { get; init; }

        public string RelFilePath { get; set; }

        public string Link { get; set; }

        public string DocumentName { get; set; }
    }
}
