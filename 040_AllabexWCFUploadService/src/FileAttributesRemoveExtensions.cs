using System.IO;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The counterpart of FileAttributesExtensions.Add (079, compiled here too), which has no Remove.
    /// </summary>
    public static class FileAttributesRemoveExtensions
    {
        /// <summary>
        /// The attributes with the flag cleared.
        /// </summary>
        public static FileAttributes Remove(this FileAttributes attributes, FileAttributes flag)
        {
            return attributes & ~flag;
        }
    }
}
