using System;
using System.Data;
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
        // The desktop screens (062) read the parts of the outcome their presenter fills.

        /// <summary>Year of closing.</summary>
        public int Year { get; set; }

        public int Month { get; set; }

        public DateTime Date { get; set; }

        /// <summary>The closing levels (column LEVELS).</summary>
        public DataTable Levels { get; set; }

        /// <summary>The accounts with the lock of their day.</summary>
        public DataTable LockedDayAccounts { get; set; }

        /// <summary>The closed days of the account chosen (NUM_DAY, state, level).</summary>
        public DataTable CurrentLockedDays { get; set; }

        /// <summary>The users for whom the account's day is open.</summary>
        public DataTable CurrentOpenedUsers { get; set; }

        /// <summary>The users of the data base.</summary>
        public DataTable DbUSers { get; set; }

        public bool AllowOpen { get; set; }

        public bool AllowClose { get; set; }
    }
}
