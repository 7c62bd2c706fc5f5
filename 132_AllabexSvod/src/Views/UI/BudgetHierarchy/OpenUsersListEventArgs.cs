using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's open users list request.
    /// </summary>
    public class OpenUsersListEventArgs : EventArgs
    {
        public SettingMode Mode { get; set; }

        public DateTime Date { get; set; }

        public List<int> TreeLinks { get; set; }

        public int VersionLink { get; set; }

        public string Text { get; set; }
    }
}
