using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// A saved form (a report's data) opened for a screen, kept in the model store under its report.
    /// </summary>
    public class SavedFormModel
    {
        /// <summary>The report (saved form) the model is opened for.</summary>
        public ReportIdentifier Identifier { get; set; }
    }
}
