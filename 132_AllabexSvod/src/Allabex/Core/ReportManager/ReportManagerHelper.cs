using System;
using System.IO;

namespace Allabex.Core.ReportManager
{
    /// <summary>
    /// Common values of the report manager.
    /// </summary>
    public static class ReportManagerHelper
    {
        /// <summary>
        /// Folder the report manager writes the built documents to (created when missing).
        /// </summary>
        public static string ReportManagerPath
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "ReportManager");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
