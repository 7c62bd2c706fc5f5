using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's exclude rules from group request.
    /// </summary>
    public class ExcludeRulesFromGroupEventArgs : EventArgs
    {
        public int GroupLink { get; set; }

        public List<int> RuleLinks { get; set; }
    }
}
