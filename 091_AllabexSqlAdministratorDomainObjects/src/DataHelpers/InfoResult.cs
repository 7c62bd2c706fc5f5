using System;
using System.Data;

namespace Allabex.SqlAdministrator.DomainObjects.DataHelpers
{
    /// <summary>
    /// What a server operation reports: whether it succeeded, the server's messages, the data it
    /// returned and the database the session ended in.
    /// </summary>
    [Serializable]
    public class InfoResult
    {
        public InfoResult()
        {
            InfoMessage = "";
        }

        public InfoResult(bool success, string infoMessage)
        {
            Success = success;
            InfoMessage = infoMessage ?? "";
        }

        public bool Success { get; set; }

        /// <summary>
        /// Messages of the server (or the error), one per line.
        /// </summary>
        public string InfoMessage { get; set; }

        /// <summary>
        /// The result sets of the operation.
        /// </summary>
        public DataSet Data { get; set; }

        /// <summary>
        /// Database the session was in when the operation ended ("USE" in a query changes it).
        /// </summary>
        public string DbName { get; set; }
    }
}
