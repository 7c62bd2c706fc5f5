using System;
using System.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// Print options of the saved forms: how a form is printed (as an HTML form or by a template) and
    /// the options the user chose for a print.
    /// </summary>
    public class PrintOptionsModel
    {
        /// <summary>
        /// Whether the print settings <paramref name="nastr"/> mark the form as an HTML form.
        /// </summary>
        public static bool IsHtmlForm(DataSet nastr)
        {
            throw new NotSupportedException("The print setting that marks an HTML form is named in no file.");
        }

        /// <summary>
        /// Keeps the options <paramref name="printOptions"/> of the print of <paramref name="savedFormPrintInfo"/>.
        /// </summary>
        public static void SaveSettings(SavedFormPrintInfo savedFormPrintInfo, DataTable printOptions)
        {
            throw new NotSupportedException("Where and how the print options are kept is shown in no file.");
        }

        /// <summary>
        /// Content of the HTML template <see cref="SavedFormPrintInfo.TemplateName"/> of the saved form.
        /// </summary>
        public static string GetHtmlTemplateFileContent(IBackgroundHandler bgHandler, SavedFormPrintInfo savedFormPrintInfo)
        {
            throw new NotSupportedException("Where the HTML print templates are kept is shown in no file.");
        }
    }
}
