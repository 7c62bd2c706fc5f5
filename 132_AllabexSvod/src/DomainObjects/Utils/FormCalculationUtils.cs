using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainObjects.Utils
{
    /// <summary>
    /// Tests of the calculations of a saved form on the client and on the server (their results and times).
    /// How the calculations are run for a test is shown in no part, so the tests refuse.
    /// </summary>
    public static class FormCalculationUtils
    {
        /// <summary>
        /// Calculates the totals of the saved form <paramref name="savedFormLink"/> on the client and on the server
        /// (<paramref name="compareResults"/>: the two results are compared).
        /// </summary>
        public static CalcTestResult CalcResultTest(IBackgroundHandler bgHandler, object context, DataSource dataSource, int savedFormLink, bool compareResults)
        {
            throw new System.NotSupportedException("How the totals of a saved form are calculated for a test on the client and on the server is shown in no part.");
        }

        /// <summary>
        /// Checks the control sums of the saved form <paramref name="savedFormLink"/> on the client and on the server
        /// (<paramref name="compareResults"/>: the two results are compared).
        /// </summary>
        public static ReportCheckCalcResult CheckKSTest(IBackgroundHandler bgHandler, object context, DataSource dataSource, int savedFormLink, bool compareResults)
        {
            throw new System.NotSupportedException("How the control sums of a saved form are checked for a test on the client and on the server is shown in no part.");
        }
    }
}
