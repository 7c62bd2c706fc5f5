using System.Diagnostics;
using System.IO;
using System.Text;

namespace Allabex.WCF.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the string as the format.
        /// </summary>
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Writes the text to a temporary .txt file, opens it in the text editor the desktop
        /// associates with it, and returns the file's name.
        /// </summary>
        public static string OpenTextToNotepad(this string text)
        {
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".txt");
            File.WriteAllText(fileName, text, Encoding.UTF8);
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            return fileName;
        }

        /// <summary>
        /// Writes the text to a temporary .txt file, opens it in the editor program
        /// <paramref name="editorPath"/>, and returns the file's name.
        /// </summary>
        public static string OpenTextToEditor(this string text, string editorPath)
        {
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".txt");
            File.WriteAllText(fileName, text, Encoding.UTF8);
            Process.Start(new ProcessStartInfo(editorPath, "\"" + fileName + "\"") { UseShellExecute = false });
            return fileName;
        }
    }
}
