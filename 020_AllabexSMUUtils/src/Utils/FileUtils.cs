/*
 * Moves a file to a new path, either overwriting an existing target or choosing the first free
 * numbered name beside it, and resets the moved file's attributes to Normal.
 */
using System;
using System.IO;
using Allabex.Core.Utils;

namespace Allabex.SMU.Utils.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Перемещает файл.
        /// </summary>
        /// <param name="srcFileName">Имя перемещаемого файла.</param>
        /// <param name="destFileName">Новый путь к файлу.</param>
        /// <param name="fileReplace">Указывает, следует ли перезаписать файл в случае наличия файла в новом пути.</param>
        public static void MoveFile(string srcFileName, string destFileName, bool fileReplace)
        {
            if (Allabex.Core.Utils.Utils.IsNullOrEmpty(srcFileName))
                throw new Exception("Необходимо указать имя перемещаемого файла");
            if (Allabex.Core.Utils.Utils.IsNullOrEmpty(destFileName))
                throw new Exception("Необходимо указать новый путь для файла");

            if (File.Exists(destFileName))
            {
                if (fileReplace)
                {
                    // Clears attributes such as read-only first, because File.Delete fails on a
                    // read-only file.
                    File.SetAttributes(destFileName, FileAttributes.Normal);
                    File.Delete(destFileName);
                }
                else
                {
                    // Appends a counter to the base name until no file has that name: with "a.txt"
                    // taken, "a1.txt", then "a2.txt" and so on are tried.
                    var i = 1;
                    string newName;
                    do
                    {
                        var newFileName = string.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(destFileName), i, Path.GetExtension(destFileName));
                        // GetDirectoryName gives null for a root path, and the empty fallback
                        // keeps Path.Combine from throwing.
                        newName = Path.Combine(Path.GetDirectoryName(destFileName) ?? string.Empty, newFileName);
                        i++;
                    } while (File.Exists(newName));
                    destFileName = newName;
                }
            }
            File.Move(srcFileName, destFileName);
            File.SetAttributes(destFileName, FileAttributes.Normal);
        }
    }
}
