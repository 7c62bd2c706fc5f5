using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Lines of the protocol a print or a build of a report writes.
    /// </summary>
    [Serializable]
    public class Protocol : List<string>
    {
        /// <summary>
        /// Adds the message with the time it was written.
        /// </summary>
        public void AddWithTimeStamp(string message)
        {
            Add($"{DateTime.Now:dd.MM.yyyy HH:mm:ss} {message}");
        }
    }
}
