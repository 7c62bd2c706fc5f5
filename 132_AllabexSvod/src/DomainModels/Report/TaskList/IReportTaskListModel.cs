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

        /// <summary>Keeps the model under <see cref="Key"/> (e.g. while a batch of its reports waits to be printed).</summary>
        void Store();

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

        /// <summary>The reports the last hiding or showing of the reports not created yet changed (to be shown anew).</summary>
        List<SavedFormOpenInfo> LastSavedFormsFilled { get; }

        /// <summary>Hides the reports not created yet among <paramref name="rows"/>.</summary>
        void HideNotCreatedSavedForms(List<DataRow> rows);

        /// <summary>Shows again the reports not created yet among <paramref name="rows"/>.</summary>
        void ShowNotCreatedSavedForms(List<DataRow> rows);

        /// <summary>Copies the reports <paramref name="savedForms"/> to the period, budget and organization given (deleting the copied ones when asked).</summary>
        void CopyReports(List<SavedFormOpenInfo> savedForms, Period period, int budgetLink, int organizationLink, bool deleteReports);

        /// <summary>The protocol (HTML) of the last copying of reports; null when none was made.</summary>
        string GetReportCopyProtocol();

        /// <summary>Creates the saved form of the report <paramref name="identifier"/> before it is opened in <paramref name="viewContext"/>.</summary>
        void CreateSavedForm(ReportIdentifier identifier, Allabex.Core.Views.Abstract.ViewContext.ViewContext viewContext, Allabex.Svod.Views.ViewStates.ReportViewState viewState);

        /// <summary>The file of the data of the saved form <paramref name="savedFormLink"/> of the task <paramref name="taskLink"/>.</summary>
        byte[] GetSavedFormDataFileBinary(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int taskLink, int savedFormLink);

        /// <summary>The connection to the data base of the list.</summary>
        Allabex.DbClient.ConnectionSettings GetSvodConnection();

        /// <summary>The statuses (their links) the user may set the reports to.</summary>
        List<int> GetStatusesForSavedForm();

        /// <summary>Sets the reports <paramref name="savedForms"/> to the status they were checked for.</summary>
        Allabex.Svod.Utils.Structures.SvodSaveResult SetSavedFormStatus(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms);

        /// <summary>Fills the context of the signing of reports <paramref name="context"/> with what is signed.</summary>
        void FillSignContext(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSavedFormSignContext context);

        /// <summary>Keeps the signatures the signing <paramref name="signContext"/> made.</summary>
        Allabex.Svod.Utils.Structures.SvodSaveResult SaveEds(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSignContext signContext);

        /// <summary>Marks the data of the reports the signing <paramref name="signContext"/> signed as signed.</summary>
        void SignData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSignContext signContext);

        /// <summary>The statuses the report <paramref name="savedFormLink"/> of the task may be moved to from its current one.</summary>
        SavedFormStatusTransferVariants GetSavedFormStatuses(int taskLink, int savedFormLink);

        /// <summary>The reports of <paramref name="savedForms"/> that cannot be moved to the status <paramref name="statusTo"/> (none: all can).</summary>
        List<SavedFormStatus> GetSavedFormChangeStatusResult(List<SavedFormOpenInfo> savedForms, int statusTo);

        /// <summary>Prepares the removal of the signatures of the reports; the messages of the reports that cannot be unsigned (null: all can).</summary>
        /// <summary>Tells the list's watchers that its reports were filled anew (see <see cref="LastSavedFormsFilled"/>).</summary>
        void RaiseSavedFormsFilled();

        /// <summary>Tells the list's watchers that the protocol (HTML) <paramref name="htmlProtocol"/> was received.</summary>
        void RaiseDataReceived(string htmlProtocol);

        /// <summary>
        /// Asks the list's watchers to show the table <paramref name="protocol"/> under <paramref name="title"/>, its cells
        /// written by <paramref name="cellWriter"/> where it writes them (true) and as they stand elsewhere.
        /// </summary>
        void RaiseMessageViewRequest(DataTable protocol, string title, System.Func<System.Text.StringBuilder, string, object, bool> cellWriter);

        /// <summary>Tells the list's watchers whether its panel is loaded.</summary>
        void RaisePanelLoaded(bool loaded);

        List<Allabex.Svod.Utils.Structures.Err> EdsBeforeUnsign(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms, bool grantUnsign);
    }
}
