using System;
using System.Data;

namespace Allabex.SqlAdministrator.DomainObjects.DataHelpers
{
    /// <summary>
    /// What an analysis-services operation reports.
    /// </summary>
    [Serializable]
    public class SSASResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public DataTable Data { get; set; }

        /// <summary>
        /// The last error the analysis server reported, when the operation failed on the server.
        /// </summary>
        public string ServerLastError { get; set; }
    }
}
