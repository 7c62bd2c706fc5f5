using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's copy check sum rule request.
    /// </summary>
    public class CopyCheckSumRuleEventArgs : EventArgs
    {
        public int CopyLink { get; set; }

        public string RuleName { get; set; }

        public List<int> CopyGroupLinks { get; set; }
    }
}
