using System;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// A change of a day in the locked days calendar: the day of the account (link) is locked or
    /// unlocked.
    /// </summary>
    [Serializable]
    public class LockedDayChange
    {
        public string Link { get; set; }

        public DateTime Date { get; set; }

        public bool Locked { get; set; }
    }
}
