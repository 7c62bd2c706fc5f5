namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's transfer check sums rules request.
    /// </summary>
    public class TransferCheckSumsRulesEventArgs : EventArgs
    {
        public int GroupLink { get; set; }

        public int[] RuleLinks { get; set; }

        public bool IsSystem { get; set; }

        public bool IsCopy { get; set; }
    }
}
