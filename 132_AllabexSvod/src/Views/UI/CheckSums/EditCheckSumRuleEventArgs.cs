namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's edit check sum rule request.
    /// </summary>
    public class EditCheckSumRuleEventArgs : EventArgs
    {
        public string RuleName { get; set; }

        public int RuleLink { get; set; }

        public string Order { get; set; }
    }
}
