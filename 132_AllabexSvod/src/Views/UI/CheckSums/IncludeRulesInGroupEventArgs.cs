using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's include rules in group request.
    /// </summary>
    public class IncludeRulesInGroupEventArgs : EventArgs
    {
        public int GroupLink { get; set; }

        public List<int> RuleLinks { get; set; }
    }
}
