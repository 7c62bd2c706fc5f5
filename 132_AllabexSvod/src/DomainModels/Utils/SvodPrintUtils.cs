using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainModels.Utils
{
    /// <summary>
    /// Printing of the saved forms of the consolidation: loading their print data and building the
    /// documents of their print templates.
    /// </summary>
    public static class SvodPrintUtils
    {
        /// <summary>
        /// Loads the print arguments (template, data and settings) of every saved form to print.
        /// </summary>
        public static void FillData(IBackgroundHandler bghandler, DataSource dataSource, PrintReportEventArgs printArgs)
        {
            throw new NotSupportedException("The procedures that give a saved form's print template, data and settings are named in no file.");
        }

        /// <summary>
        /// Builds the document of the saved form from its template.
        /// </summary>
        public static void PrintReport(SavedFormPrintInfo savedFormPrintInfo, PrintReportEventArgs printArgs)
        {
            throw new NotSupportedException("The format of the print templates is shown in no file.");
        }

        /// <summary>
        /// Builds the document of the saved form from its RTF template (the web client's path).
        /// </summary>
        public static void PrintRTFReport(SavedFormPrintInfo savedFormPrintInfo, PrintReportEventArgs printArgs)
        {
            throw new NotSupportedException("The format of the RTF print templates is shown in no file.");
        }
    }
}
