using System;
using System.Collections.Generic;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The budgets structure for a user: every budget (table 0 of <see cref="RelationalOutcome.Data"/>:
    /// link, link_up, code, name, checked) and the budgets the user has access to, by link.
    /// </summary>
    [Serializable]
    public class BudgetsOutcome : RelationalOutcome
    {
        public Dictionary<int, string> Budgets { get; set; } = new Dictionary<int, string>();
    }
}
