using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's clear user rights request.
    /// </summary>
    public class ClearUserRightsEventArgs : EventArgs
    {
        public List<int> UserLinks { get; set; }

        public object ClearBudgetTree { get; set; }

        public object ClearDictions { get; set; }

        public object ClearForms { get; set; }

        public object ClearStatuses { get; set; }
    }
}
