using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's create check sum rule request.
    /// </summary>
    public class CreateCheckSumRuleEventArgs : EventArgs
    {
        public List<int> GroupLinks { get; set; }
    }
}
