using System.Data;
using Allabex.Core.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// What the budget classification form shows: the codes (Outcome), the object code, and the schema of
    /// its tabs (one table per tab, a row per column shown: FIELD_DATA or FIELD_KEY and TITLE).
    /// </summary>
    public class BudgetClassOutcomeInfo : BaseViewableOutcomeInfo
    {
        public string ObjectCode { get; set; }

        public DataSet Schema { get; set; }
    }
}
