using System;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// The accounts of the budgets with the lock of their day (table 0: link, account, name, budget,
    /// locked, mode).
    /// </summary>
    [Serializable]
    public class LockedDayOutcome : RelationalOutcome
    {
    }
}
