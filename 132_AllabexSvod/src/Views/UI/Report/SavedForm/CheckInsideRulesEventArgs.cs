using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's check inside rules request.
    /// </summary>
    public class CheckInsideRulesEventArgs : EventArgs
    {
        public List<int> SavedFormLinks { get; set; }
    }
}
