using System;

namespace Allabex.ApplicationUpdate.Mono.DataServices.FTP
{
    /// <summary>
    /// An entry of an FTP directory listing.
    /// </summary>
    public class FTPFileInfo
    {
        public FTPFileInfo(string fullName, DirectoryEntryType fileType, long size, DateTime fileDateTime)
        {
            FullName = fullName;
            FileType = fileType;
            Size = size;
            FileDateTime = fileDateTime;
        }

        /// <summary>
        /// The path of the entry on the server ("/App/1.0/bin").
        /// </summary>
        public string FullName { get; private set; }

        public string Name
        {
            get { return FullName.Substring(FullName.LastIndexOf('/') + 1); }
        }

        public DirectoryEntryType FileType { get; private set; }

        public long Size { get; private set; }

        public DateTime FileDateTime { get; private set; }
    }
}
