using System.Diagnostics;
using System.IO;
using System.Text;

namespace Allabex.WCF.Common
{
    public static class StringExtensions
    {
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
    }
}
