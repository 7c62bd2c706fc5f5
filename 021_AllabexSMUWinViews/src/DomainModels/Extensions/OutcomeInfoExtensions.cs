using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Utils;

namespace Allabex.SMU.DomainModels.Extensions
{
    /// <summary>
    /// The data of a document (its outcome's tables) for the SMU macros.
    /// </summary>
    public static class OutcomeInfoExtensions
    {
        /// <summary>
        /// The tables of the document; null when it has no outcome or no tables.
        /// </summary>
        public static DataSet Data(this IOutcomeInfo outcomeInfo)
        {
            var outcome = outcomeInfo == null ? null : outcomeInfo.Outcome as IRelationalOutcome;
            return outcome == null ? null : outcome.Data;
        }

        /// <summary>
        /// Sets the field ("COLUMN" of the first table, or "N.COLUMN") in the row of the data.
        /// </summary>
        public static void SetCellValue(this DataSet dataSet, string field, int rowIndex, object value)
        {
            MacroUtils.SetCellValue(dataSet, field, rowIndex, value);
        }
    }
}
