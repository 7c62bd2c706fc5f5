using System.IO;

namespace Allabex.WCF.Common
{
    public static class FileAttributesExtensions
    {
        /// <summary>
        /// The attributes with the flag set in addition.
        /// </summary>
        public static FileAttributes Add(this FileAttributes attributes, FileAttributes flag)
        {
            return attributes | flag;
        }
    }
}
