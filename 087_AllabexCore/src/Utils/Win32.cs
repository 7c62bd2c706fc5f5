using System;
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
            // Mono's shell execute on Linux gives up once the document itself can't be run (it
            // finds xdg-open but never starts it), so under Mono on Unix xdg-open is started directly.
            if (Type.GetType("Mono.Runtime") != null && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + document + "\"") { UseShellExecute = false });
                return;
            }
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
