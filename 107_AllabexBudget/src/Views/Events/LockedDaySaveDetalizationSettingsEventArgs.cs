using System;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The saved detail setting of closed days: whether detail by budget account is on, and the closed days
    /// (date, budget account, levels, account code) to close again with it.
    /// </summary>
    public class LockedDaySaveDetalizationSettingsEventArgs : EventArgs
    {
        public bool Enabled { get; set; }

        public object[][] Changes { get; set; }
    }
}
