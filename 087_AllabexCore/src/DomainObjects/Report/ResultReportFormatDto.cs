using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// A produced report file.
    /// </summary>
    [Serializable]
    public class ResultReportFormatDto
    {
        /// <summary>
        /// Path of the file.
        /// </summary>
        public string FileName { get; set; }
    }
}
