using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Views.ViewStates
{
    /// <summary>
    /// The sessions locking the closed days (Locks: SPID, LOGINAME, NAME, HOSTNAME, ACTION) and the
    /// save request they stopped.
    /// </summary>
    public class LockedDayLocksViewState : IViewState
    {
        public DataSet Locks { get; set; }

        public bool SavePeriod { get; set; }

        public object[][] Changes { get; set; }

        public DateTime Date { get; set; }

        public int Month { get; set; }

        public string Account { get; set; }

        public string Mode { get; set; }

        public List<string> UIDs { get; set; }

        public bool Enabled { get; set; }

        public string ObjectCode { get; set; }

        public int Level { get; set; }
    }
}
