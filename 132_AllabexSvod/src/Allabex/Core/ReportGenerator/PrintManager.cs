using System;
using Allabex.Core.DomainObjects.ReportManager;

namespace Allabex.Core.ReportGenerator
{
    /// <summary>
    /// Hands print tasks to the report manager, which builds the documents from their templates.
    /// </summary>
    public static class PrintManager
    {
        /// <summary>
        /// The report manager's presenter; no part holds the report manager.
        /// </summary>
        public static IReportManagerPresenter ReportManagerPresenterInstance
        {
            get { throw new NotSupportedException("The report manager (its task protocol and the file archive sending) is in no part."); }
        }

        /// <summary>
        /// Runs the step <see cref="PrintTaskArguments.TaskType"/> of the print task in the report manager.
        /// </summary>
        public static void Print(PrintTaskArguments arguments)
        {
            throw new NotSupportedException("The report manager's protocol and the print templates' format are shown in no file.");
        }
    }
}
