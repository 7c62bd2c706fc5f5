using System.IO;

namespace Allabex.Svod.DomainObjects.Utils
{
    /// <summary>
    /// Helpers of the electronic document exchange (EOD).
    /// </summary>
    public static class EODUtils
    {
        /// <summary>The working folder of the exchange's exports and imports (under the user's temp folder).</summary>
        private static readonly string s_tempFolder = Path.Combine(Path.GetTempPath(), "EOD");

        /// <summary>Deletes the files and folders left in the working folder of the exchange.</summary>
        public static void ClearTempFolder()
        {
            if (!Directory.Exists(s_tempFolder))
                return;
            foreach (var file in Directory.GetFiles(s_tempFolder))
                File.Delete(file);
            foreach (var directory in Directory.GetDirectories(s_tempFolder))
                Directory.Delete(directory, true);
        }
    }
}
