using System.Data;
using Allabex.Core.DomainObjects.Abstract;

namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// What a save of Svod data gave: the error code (0: none), the protocol, the output table of the
    /// procedure that saved and the print error.
    /// </summary>
    public class SvodSaveResult : ISaveResult
    {
        public int ErrorID { get; set; }

        public string Protocol { get; set; }

        public DataTable ReportOutputTable { get; set; }

        /// <summary>All the result sets the procedure that saved gave out.</summary>
        public DataSet OutputDataSet { get; set; }

        public string StoredProcedureName { get; set; }

        public string PrintErrorMessage { get; set; }

        /// <summary>
        /// The full protocol of the save (null: none).
        /// </summary>
        public SvodSaveResultProtocol FullSaveResultProtocol { get; set; }

        /// <summary>
        /// The message the saving procedure gave out (shown to the user when the save failed).
        /// </summary>
        public string OutputMessage { get; set; }

        /// <summary>
        /// The id of the log entry the save wrote.
        /// </summary>
        public int LogID { get; set; }

        /// <summary>
        /// The error codes of <see cref="ErrorID"/> known to the client.
        /// </summary>
        public static class InternalErrors
        {
            public const int NoErrors = 0;
        }
    }
}
