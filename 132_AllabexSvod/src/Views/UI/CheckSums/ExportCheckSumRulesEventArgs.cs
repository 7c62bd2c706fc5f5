using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's export check sum rules request.
    /// </summary>
    public class ExportCheckSumRulesEventArgs : EventArgs
    {
        public List<int> GroupLinks { get; set; }

        public List<int> FormLinks { get; set; }

        public List<int> RuleLinks { get; set; }
    }
}
