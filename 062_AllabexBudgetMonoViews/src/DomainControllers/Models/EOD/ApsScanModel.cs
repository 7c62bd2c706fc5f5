using System.Data;
using Allabex.Core.Views.Objects;

namespace Allabex.Budget.DomainControllers.Models.EOD
{
    /// <summary>
    /// The documents found by a scan of the exchange source (table 0, a row each, with its link), as
    /// the scan view shows them.
    /// </summary>
    public class ApsScanModel : BaseViewableOutcomeInfo
    {
        public DataSet Data { get; set; }
    }
}
