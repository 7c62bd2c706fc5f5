using System;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The budget classification codes to choose from (table 0: link, budget_link, kvsr, kfsr, kcsr,
    /// kvr, kosgu, name).
    /// </summary>
    [Serializable]
    public class DocumentKBKSelectOutcome : RelationalOutcome
    {
    }
}
