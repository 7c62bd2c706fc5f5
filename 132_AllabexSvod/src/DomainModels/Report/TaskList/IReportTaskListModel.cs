using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The model of a report list (the reports of the periods, forms and organizations the navigation chose),
    /// as the report list presenters of both generations use it.
    /// </summary>
    public interface IReportTaskListModel : IDictionaryModel
    {
        /// <summary>The identifier the list was opened with.</summary>
        new ReportTaskListIdentifier OutcomeIdentifier { get; }

        /// <summary>The same identifier, as the older presenters name it.</summary>
        ReportTaskListIdentifier IdentifierExt { get; }

        /// <summary>The user's settings of the list.</summary>
        ReportTaskListSettings Settings { get; }

        /// <summary>The key the list's business-process context is kept under.</summary>
        ModelKey BpmsKey { get; }

        /// <summary>The key the list's model is kept under (e.g. while a batch of its reports waits to be printed).</summary>
        ModelKey Key { get; }

        /// <summary>The print options of the batch of reports waiting to be printed.</summary>
        DataTable PrintOptions { get; set; }

        /// <summary>The reports of the batch waiting to be printed.</summary>
        List<SavedFormPrintInfo> SavedForms { get; set; }

        /// <summary>The report a business process was last started for.</summary>
        ReportIdentifier BpmsReportIdentifier { get; set; }

        /// <summary>The reports of the list, one row per report (the active version).</summary>
        DataTable Tasks { get; }

        /// <summary>All versions of the reports of the list.</summary>
        DataTable Versions { get; }

        /// <summary>The dictionary of the statuses of reports with their kinds (see SavedFormStatusUtils).</summary>
        DataTable Statuses { get; }

        /// <summary>Whether the forms that have no report yet are listed too.</summary>
        bool LoadNotCreatedSavedForms { get; set; }

        /// <summary>The list's row of the version <paramref name="savedForm"/> names; null when the list lacks it.</summary>
        DataRow GetSavedFormRow(ISavedFormInfo savedForm);

        /// <summary>Fills the given reports' form, task, status and rights from the list.</summary>
        void FillSavedForms(IEnumerable<ISavedFormInfo> savedForms);

        /// <summary>All versions (of the list) of the reports given.</summary>
        List<T> GetAllVersions<T>(List<T> savedForms) where T : ISavedFormInfo, new();

        /// <summary>The active versions (of the list) of the reports given.</summary>
        List<T> GetActiveVersions<T>(List<T> savedForms) where T : ISavedFormInfo, new();

        /// <summary>Deletes the given versions of reports.</summary>
        void DeleteReports(List<SavedFormOpenInfo> savedForms);

        /// <summary>Makes the given versions the active versions of their reports.</summary>
        void RestoreReports(List<SavedFormOpenInfo> savedForms);
    }
}
