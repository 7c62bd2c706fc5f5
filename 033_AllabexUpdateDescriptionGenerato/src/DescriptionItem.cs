using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.UpdateDescriptionGenerator
{
    /// <summary>
    /// Elements of Update Description. File Structure.
    /// </summary>
    public class DescriptionItem
    {
        /// <summary>
        /// Used when Json.NET rebuilds items from a description file.
        /// </summary>
        public DescriptionItem()
        {

        }

        /// <summary>
        /// Size and time come from the FileInfo; with calcChecksum false, Checksum stays null.
        /// </summary>
        public DescriptionItem(FileInfo fileInfo, string relativeName, bool calcChecksum)
        {
            this.RelativeName = relativeName;
            this.Size = fileInfo.Length;
            this.LastWriteTime = fileInfo.LastWriteTime;
            if (calcChecksum)
            {
                using (var stream = fileInfo.OpenRead())
                {
                    this.Checksum = CalcChecksum(stream);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Relative path of the file in the structure.
        /// </summary>
        public string RelativeName { get; set; }

        /// <summary>
        /// The checksum of the file.
        /// </summary>
        public string Checksum { get; set; }

        /// <summary>
        /// The size of the file.
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// The date of the last update file.
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Hashes from the stream's current position to its end and leaves the stream open. Returns
        /// 32 lowercase hex characters, two for each of the 16 MD5 bytes.
        /// </summary>
        public static string CalcChecksum(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            using (var md5 = MD5.Create())
            {
                foreach (var b in md5.ComputeHash(stream))
                {
                    sb.Append(b.ToString("x2"));
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            // Lets lists display the relative path.
            return this.RelativeName;
        }
        #endregion Methods
    }
}
