namespace Allabex.Svod.DomainObjects.Utils
{
    /// <summary>
    /// What a test of the calculation of the totals of a saved form gives: the totals the client and the
    /// server calculated, how long each took, how they compare, the messages of the run and the records counted.
    /// </summary>
    public class CalcTestResult
    {
        public string ClientCalc { get; set; }

        public string ServerCalc { get; set; }

        public string ClientCalcTime { get; set; }

        public string ServerCalcTime { get; set; }

        public string Result { get; set; }

        public string MessageBox { get; set; }

        public int RecordsCount { get; set; }
    }
}
