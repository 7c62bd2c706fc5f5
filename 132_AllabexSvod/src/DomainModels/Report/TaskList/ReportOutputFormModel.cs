using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The tests of the output forms of a task's saved forms (whether an output was tested, the measures of a test).
    /// Where the tests keep their marks and measures is shown in no part, so these refuse.
    /// </summary>
    public static class ReportOutputFormModel<TIdentifier> where TIdentifier : FormIdentifierBase
    {
        private const string NOT_KNOWN = "Where the tests of the output forms keep their marks and measures is shown in no part.";

        /// <summary>Whether the calculation of the output <paramref name="outputType"/> of the task <paramref name="taskLink"/> has been tested.</summary>
        public static bool GetIsCalcTested(DataSource dataSource, int taskLink, SavedFormOutputType outputType, string calculateMode, object parameters)
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>Whether the check of the output <paramref name="outputType"/> of the task <paramref name="taskLink"/> has been tested.</summary>
        public static bool GetIsCheckTested(DataSource dataSource, int taskLink, string outputType)
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>Keeps the measures of a test of the task <paramref name="taskLink"/>: its result, the times and the records counted.</summary>
        public static void UpdateTestPerfomanceFields(DataSource dataSource, ExportFileType fileType, int taskLink, string result,
            string clientCalcTime, string serverCalcTime, int recordsCount)
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }
    }
}
