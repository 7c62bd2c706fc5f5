using System.Collections.Generic;

namespace Allabex.Svod.Views.Events.Report.PrintForm
{
    /// <summary>
    /// Data of the view's change status request.
    /// </summary>
    public class ChangeStatusEventArgs : EventArgs
    {
        public List<int> ObjectLinks { get; set; }
    }
}
