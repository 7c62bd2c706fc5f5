using System;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.EDS
{
    /// <summary>
    /// Signatures of the saved forms.
    /// </summary>
    public static class SavedFormSignModel
    {
        /// <summary>
        /// Writes a copy of the PDF file <paramref name="pdfFileName"/> with the stamps of the signatures
        /// of the saved form and gives its name.
        /// </summary>
        public static string CreatePdfFileWithStamps(IBackgroundHandler bghandler, SavedFormOpenInfo savedForm, string pdfFileName)
        {
            throw new NotSupportedException("The look of the signature stamps and the PDF library that draws them are shown in no file.");
        }
    }
}
