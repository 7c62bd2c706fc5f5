/*
 * Holds default folder names for uploaded files and temporary files as static read-only strings.
 */
using System.Data.SqlClient;
using Allabex.WCF.Common;
using Allabex.WCF.Common.Configuration;
using Allabex.WCF.UploadService.Common;
using Allabex.WCF.UploadService.Configuration;

namespace Allabex.WCF.UploadService
{
    public static class ServerConstants
    {
        public static readonly string DefaultUploadsDirName = "UPLOADS";
        public static readonly string DefaultTempDirName = "!TEMP";
    }
}
