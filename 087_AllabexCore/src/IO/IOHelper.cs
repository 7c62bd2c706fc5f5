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
        public static void RemoveFiles(string directory) => RemoveFiles(directory, "*", false);

        /// <summary>
        /// Deletes the files of the folder that match the mask, with its subfolders' when recursive; a
        /// file in use is left.
        /// </summary>
        public static void RemoveFiles(string directory, string mask, bool recursive)
        {
            if (!Directory.Exists(directory))
                return;
            foreach (var file in Directory.GetFiles(directory, mask, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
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
