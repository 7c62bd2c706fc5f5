using System;
using System.Collections.Generic;

namespace Allabex.Budget.DomainObjects.Settings
{
    /// <summary>
    /// What the closing-days screen keeps in the user's profile: the accounts marked for a period.
    /// </summary>
    [Serializable]
    public class LockedDaySettings
    {
        public LockedDaySettings()
        {
            CheckedLinks = new List<string>();
        }

        public List<string> CheckedLinks { get; set; }
    }
}
