namespace Allabex.Svod.DomainObjects.Utils
{
    /// <summary>
    /// What a test of the check of the control sums of a saved form gives: the server's result, how long the
    /// client and the server took and the records counted.
    /// </summary>
    public class ReportCheckCalcResult
    {
        public string ServerCalc { get; set; }

        public string ClientCalcTime { get; set; }

        public string ServerCalcTime { get; set; }

        public int RecordsCount { get; set; }
    }
}
