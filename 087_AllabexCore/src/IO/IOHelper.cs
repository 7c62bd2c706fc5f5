using System.IO;

namespace Allabex.Core.IO
{
    /// <summary>
    /// Helpers of the file system.
    /// </summary>
    public static class IOHelper
    {
        /// <summary>
        /// Deletes the files directly in the folder (not its subfolders); a file in use is left.
        /// </summary>
        public static void RemoveFiles(string directory)
        {
            if (!Directory.Exists(directory))
                return;
            foreach (var file in Directory.GetFiles(directory))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
