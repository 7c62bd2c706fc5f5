using System.Diagnostics;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Opens documents and addresses with the program the system gives them (the shell).
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Opens the document or address (a file, "http://...", "mailto:...").
        /// </summary>
        public static void ShowDocument(string document)
        {
            Process.Start(new ProcessStartInfo(document) { UseShellExecute = true });
        }

        /// <summary>
        /// Opens the file with its program.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            ShowDocument(fileName);
        }
    }
}
