/*
 * Lists, recursively, every folder and then every file under a folder as UpdateFileInfo entries
 * named relative to it; only files get a size.
 */
using System.Collections.Generic;
using System.IO;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// The folders and files under a version folder, each named relative to it (folders first).
    /// </summary>
    public class ListAppFiles
    {
        public ListAppFiles(string dir)
        {
            List = new List<UpdateFileInfo>();
            var root = new DirectoryInfo(dir);
            // Ends in exactly one separator so Substring drops it too: for root C:\v1, the file
            // C:\v1\bin\a.dll becomes bin\a.dll.
            string rootPath = root.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (DirectoryInfo subDir in root.GetDirectories("*", SearchOption.AllDirectories))
                List.Add(new UpdateFileInfo { Name = subDir.FullName.Substring(rootPath.Length) });
            foreach (FileInfo file in root.GetFiles("*", SearchOption.AllDirectories))
                List.Add(new UpdateFileInfo { Name = file.FullName.Substring(rootPath.Length), Size = file.Length });
        }

        public List<UpdateFileInfo> List { get; private set; }
    }
}
