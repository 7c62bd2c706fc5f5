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

        public string StoredProcedureName { get; set; }

        public string PrintErrorMessage { get; set; }

        /// <summary>
        /// The full protocol of the save (null: none).
        /// </summary>
        public SvodSaveResultProtocol FullSaveResultProtocol { get; set; }
    }
}
