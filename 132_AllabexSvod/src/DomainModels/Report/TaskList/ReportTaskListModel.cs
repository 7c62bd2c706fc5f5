using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The report list: the versions of the reports of the periods the navigation chose
    /// (dbo.report_task_list_get, one row per version: link_saved_form, link_task, link_form, form_code,
    /// link_saved_form_status, is_active and the user's rights), and of them the active versions
    /// (<see cref="Tasks"/>). Its entity is the report list's (TASK_LIST), by which the navigation finds the list open.
    /// </summary>
    [KnownEntityID("TASK_LIST")]
    public class ReportTaskListModel : BaseDictionaryModel, IReportTaskListModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        /// <summary>Tail of the messages that refuse an operation on reports not created yet.</summary>
        public const string MSG_NOT_CREATED_SAVED_FORM = ".\nСначала создайте отчет (отчет в списке без сохраненной версии).";

        private ReportTaskListIdentifier m_identifier;

        /// <summary>
        /// The reports of several data bases (<paramref name="contexts"/>: each with its period, forms
        /// and nodes of the tree) in one list for <paramref name="mode"/>, with the reports not created
        /// yet when <paramref name="loadNotCreatedSavedForms"/> is set. Which reports the list of the
        /// exchange takes (the ones not created, the deleted ones) is shown in no part, so it refuses.
        /// </summary>
        public static Allabex.Core.Data.RelationalOutcome GetReportsInPeriods(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, bool loadNotCreatedSavedForms,
            List<SavedFormListLoadContext> contexts, TaskListMode mode)
        {
            throw new NotSupportedException("The list of the reports of several data bases for the exchange (the reports not created, the deleted ones) is shown in no part.");
        }

        public ReportTaskListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        public new ReportTaskListIdentifier OutcomeIdentifier => m_identifier;

        /// <summary>The list as the report screens show it: the versions loaded, for the identifier it holds.</summary>
        object Allabex.Core.DomainModels.IOutcomeInfo.Outcome
        {
            get { return Outcome; }
            set { Outcome = (Allabex.Core.Data.IOutcome)value; }
        }

        IOutcomeIdentifier Allabex.Core.DomainModels.IOutcomeInfo.OutcomeIdentifier
        {
            get { return m_identifier; }
            set { m_identifier = (ReportTaskListIdentifier)value; }
        }

        Allabex.Core.Data.DataSource Allabex.Core.DomainModels.IOutcomeInfo.DataSource
        {
            get { return DataSource; }
            set { throw new NotSupportedException("The data source of the report list is the one its model was made for."); }
        }

        public ReportTaskListIdentifier IdentifierExt => m_identifier;

        /// <summary>
        /// Replaces the list's identifier (the navigation's period; the next reload works with it); a list kept under its
        /// <see cref="Key"/> (its screen open) is kept under the new key, with the one that keeps it.
        /// </summary>
        public override void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            var key = Key;
            var kept = ReferenceEquals(ModelSeeker.FindModel<object>(key), this);
            var owner = ModelSeeker.FindOwner<object>(key);
            m_identifier = (ReportTaskListIdentifier)identifier;
            if (kept)
            {
                ModelSeeker.Remove(key);
                ModelSeeker.Store(Key, this, owner);
            }
        }

        public ReportTaskListSettings Settings { get; set; } = new ReportTaskListSettings();

        public ModelKey BpmsKey => new ModelKey(GetType(), DataSource, EntityID, m_identifier, "BPMS");

        public ModelKey Key => new ModelKey(GetType(), DataSource, EntityID, m_identifier);

        /// <summary>Keeps the model under <see cref="Key"/> (e.g. while a batch of its reports waits to be printed).</summary>
        public void Store()
        {
            ModelSeeker.Store(Key, this);
        }

        public DataTable PrintOptions { get; set; }

        public List<SavedFormPrintInfo> SavedForms { get; set; }

        public ReportIdentifier BpmsReportIdentifier { get; set; }

        public DataTable Tasks { get; private set; }

        public DataTable Versions => Data;

        public bool LoadNotCreatedSavedForms { get; set; }

        private DataTable m_statuses;

        /// <summary>The dictionary of the statuses of reports with their kinds (dbo.get_saved_form_status_kinds), read once.</summary>
        public DataTable Statuses => m_statuses ??= new LoadDataProxy().GetDataSetAsync(DataSource, new LoadDataIdentifier
        {
            StoredProcedure = "dbo.get_saved_form_status_kinds"
        }).GetAwaiter().GetResult().Tables[0];

        /// <summary>Loads the versions of the reports of <paramref name="outcomeIdentifier"/> (null: of the identifier it holds).</summary>
        public override async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            if (outcomeIdentifier is ReportTaskListIdentifier identifier)
                ModifyOutcomeIdentifier(identifier);
            m_identifier ??= ((BaseModel)this).Identifier as ReportTaskListIdentifier;
            await base.ReloadAsync(outcomeIdentifier, cancellationToken).ConfigureAwait(false);
            Tasks = Versions == null ? null : Versions.Clone();
            if (Tasks != null)
            {
                foreach (DataRow row in Versions.Select("is_active = true"))
                    Tasks.ImportRow(row);
                Tasks.AcceptChanges();
            }
        }

        /// <summary>The read of the versions of the reports of the identifier's periods (all when it names none) and forms, organisations and budgets (the navigation's filters; all without one).</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var periods = m_identifier?.Periods != null && m_identifier.Periods.Count > 0
                ? string.Join(",", m_identifier.Periods.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}", p.Year, p.SafeType, p.SafeNumber)))
                : m_identifier?.Year != null
                    ? string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}", m_identifier.Year, m_identifier.PeriodType ?? 0, m_identifier.PeriodNumber ?? 0)
                    : null;
            return new LoadDataIdentifier
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.report_task_list_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_periods", periods },
                    { "v_links", links == null ? null : string.Join(",", links) },
                    { "v_forms", m_identifier?.FormsCodes is IEnumerable<string> forms && forms.Any() ? string.Join(",", forms) : null },
                    { "v_tree", m_identifier?.TreeLinks is Dictionary<int, List<int?>> tree && tree.Count > 0
                        ? string.Join(",", tree.SelectMany(org => org.Value.DefaultIfEmpty(), (org, budget) => org.Key + ":" + budget)) : null }
                }
            };
        }

        /// <summary>Fills the given reports' task, form, status and the user's rights from their versions in the list.</summary>
        public void FillSavedForms(IEnumerable<ISavedFormInfo> savedForms)
        {
            foreach (var savedForm in savedForms)
            {
                var row = FindVersion(savedForm.SavedFormLink);
                if (row == null)
                    continue;
                savedForm.TaskLink = Convert.ToInt32(row["link_task"], CultureInfo.InvariantCulture);
                savedForm.FormLink = Convert.ToInt32(row["link_form"], CultureInfo.InvariantCulture);
                savedForm.FormCode = Convert.ToString(row["form_code"], CultureInfo.InvariantCulture);
                savedForm.SavedFormStatusLink = Convert.ToInt32(row["link_saved_form_status"], CultureInfo.InvariantCulture);
                savedForm.IsRead = Convert.ToBoolean(row["is_read"], CultureInfo.InvariantCulture);
                savedForm.IsWrite = Convert.ToBoolean(row["is_write"], CultureInfo.InvariantCulture);
                savedForm.IsPrint = Convert.ToBoolean(row["is_print"], CultureInfo.InvariantCulture);
                savedForm.IsCheck = Convert.ToBoolean(row["is_check"], CultureInfo.InvariantCulture);
                savedForm.IsSigned = Convert.ToBoolean(row["is_signed"], CultureInfo.InvariantCulture);
            }
        }

        public List<T> GetAllVersions<T>(List<T> savedForms) where T : ISavedFormInfo, new()
        {
            return GetVersions(savedForms, false);
        }

        public List<T> GetActiveVersions<T>(List<T> savedForms) where T : ISavedFormInfo, new()
        {
            return GetVersions(savedForms, true);
        }

        /// <summary>The versions in the list of the tasks of the given reports (only the active ones when asked), each filled in.</summary>
        private List<T> GetVersions<T>(List<T> savedForms, bool activeOnly) where T : ISavedFormInfo, new()
        {
            var result = new List<T>();
            if (Versions == null)
                return result;
            foreach (var taskLink in savedForms.Select(sf => sf.TaskLink).Distinct())
            {
                foreach (DataRow row in Versions.Rows)
                {
                    if (row.RowState == DataRowState.Deleted || Convert.ToInt32(row["link_task"], CultureInfo.InvariantCulture) != taskLink)
                        continue;
                    if (activeOnly && !Convert.ToBoolean(row["is_active"], CultureInfo.InvariantCulture))
                        continue;
                    var version = new T
                    {
                        SavedFormLink = Convert.ToInt32(row["link_saved_form"], CultureInfo.InvariantCulture),
                        DataSource = DataSource
                    };
                    FillSavedForms(new ISavedFormInfo[] { version });
                    result.Add(version);
                }
            }
            return result;
        }

        /// <summary>Deletes the given versions of reports (dbo.report_task_list_delete), each in its data source.</summary>
        public void DeleteReports(List<SavedFormOpenInfo> savedForms)
        {
            RunForLinks(savedForms, "dbo.report_task_list_delete");
        }

        /// <summary>Makes the given versions the active versions of their reports (dbo.report_task_list_restore), each in its data source.</summary>
        public void RestoreReports(List<SavedFormOpenInfo> savedForms)
        {
            RunForLinks(savedForms, "dbo.report_task_list_restore");
        }

        /// <summary>Calls <paramref name="procedure"/> with the links of the created versions of each data source (v_links, comma separated).</summary>
        private void RunForLinks(List<SavedFormOpenInfo> savedForms, string procedure)
        {
            foreach (var group in savedForms.Where(sf => sf.SavedFormLink > 0).GroupBy(sf => sf.DataSource ?? DataSource))
            {
                new LoadDataProxy().GetDataSetAsync(group.Key, new LoadDataIdentifier
                {
                    StoredProcedure = procedure,
                    StoredProcedureStringParams = new SerializableDictionary<string, string>
                    {
                        { "v_links", string.Join(",", group.Select(sf => sf.SavedFormLink.ToString(CultureInfo.InvariantCulture)).Distinct()) }
                    }
                }).GetAwaiter().GetResult();
            }
        }

        /// <summary>Drops every change of the versions of the list not written yet.</summary>
        public void FullReject()
        {
            Versions?.RejectChanges();
        }

        /// <summary>The reports the last hiding or showing of the reports not created yet changed (to be shown anew).</summary>
        public List<SavedFormOpenInfo> LastSavedFormsFilled { get; } = new List<SavedFormOpenInfo>();

        /// <summary>Hides the reports not created yet among <paramref name="rows"/>. Where the hidden reports are kept is shown in no part.</summary>
        public void HideNotCreatedSavedForms(List<DataRow> rows)
        {
            throw new NotSupportedException("Where the hidden reports not created yet are kept is shown in no part.");
        }

        /// <summary>Shows again the reports not created yet among <paramref name="rows"/>. Where the hidden reports are kept is shown in no part.</summary>
        public void ShowNotCreatedSavedForms(List<DataRow> rows)
        {
            throw new NotSupportedException("Where the hidden reports not created yet are kept is shown in no part.");
        }

        /// <summary>Copies the reports <paramref name="savedForms"/> to the period, budget and organization given. How reports are copied is shown in no part.</summary>
        public void CopyReports(List<SavedFormOpenInfo> savedForms, Period period, int budgetLink, int organizationLink, bool deleteReports)
        {
            throw new NotSupportedException("How reports are copied to another period, budget or organization is shown in no part.");
        }

        /// <summary>The protocol (HTML) of the last copying of reports; null: none was made (<see cref="CopyReports"/> refuses).</summary>
        public string GetReportCopyProtocol()
        {
            return null;
        }

        /// <summary>Creates the saved form of the report <paramref name="identifier"/>. How a saved form is created is shown in no part.</summary>
        public void CreateSavedForm(ReportIdentifier identifier, Allabex.Core.Views.Abstract.ViewContext.ViewContext viewContext, Allabex.Svod.Views.ViewStates.ReportViewState viewState)
        {
            throw new NotSupportedException("How a saved form is created for a task is shown in no part.");
        }

        /// <summary>The file of the data of the saved form. Where it is kept and in what format is shown in no part.</summary>
        public byte[] GetSavedFormDataFileBinary(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int taskLink, int savedFormLink)
        {
            throw new NotSupportedException("Where the data file of a saved form is kept and in what format is shown in no part.");
        }

        /// <summary>The connection to the data base of the list (its data source's).</summary>
        public Allabex.DbClient.ConnectionSettings GetSvodConnection()
        {
            return DataSource?.ConnectionSettings;
        }

        /// <summary>The statuses the user may set the reports to. The user's rights on statuses are shown in no part.</summary>
        public List<int> GetStatusesForSavedForm()
        {
            throw new NotSupportedException("The user's rights on the statuses of reports are shown in no part.");
        }

        /// <summary>Sets the reports to the status they were checked for. Which status that is (it is not passed) is shown in no part.</summary>
        public Allabex.Svod.Utils.Structures.SvodSaveResult SetSavedFormStatus(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms)
        {
            throw new NotSupportedException("Which status the checked reports are set to is shown in no part.");
        }

        /// <summary>Fills the context of the signing of reports. The signing of reports is shown in no part.</summary>
        public void FillSignContext(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSavedFormSignContext context)
        {
            throw new NotSupportedException("The signing of reports is shown in no part.");
        }

        /// <summary>Keeps the signatures of a signing. The signing of reports is shown in no part.</summary>
        public Allabex.Svod.Utils.Structures.SvodSaveResult SaveEds(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSignContext signContext)
        {
            throw new NotSupportedException("The signing of reports is shown in no part.");
        }

        /// <summary>Marks the signed data as signed. The signing of reports is shown in no part.</summary>
        public void SignData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Utils.Structures.EDS.EdsSignContext signContext)
        {
            throw new NotSupportedException("The signing of reports is shown in no part.");
        }

        public SavedFormStatusTransferVariants GetSavedFormStatuses(int taskLink, int savedFormLink)
        {
            throw new NotSupportedException("Which statuses a report may be moved to from its current one is shown in no part.");
        }

        public List<SavedFormStatus> GetSavedFormChangeStatusResult(List<SavedFormOpenInfo> savedForms, int statusTo)
        {
            throw new NotSupportedException("Which reports may not be moved to a status is shown in no part.");
        }

        public void RaiseSavedFormsFilled()
        {
            throw new NotSupportedException("Who watches the filling of the list's reports is shown in no part (the model has no such event).");
        }

        public void RaiseDataReceived(string htmlProtocol)
        {
            throw new NotSupportedException("Who watches the protocols the list receives is shown in no part (the model has no such event).");
        }

        public void RaiseMessageViewRequest(DataTable protocol, string title, System.Func<System.Text.StringBuilder, string, object, bool> cellWriter)
        {
            throw new NotSupportedException("Who shows the tables the list asks to show is shown in no part (the model has no such event).");
        }

        public void RaisePanelLoaded(bool loaded)
        {
            throw new NotSupportedException("Who watches the loading of the list's panel is shown in no part (the model has no such event).");
        }

        public List<Allabex.Svod.Utils.Structures.Err> EdsBeforeUnsign(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms, bool grantUnsign)
        {
            throw new NotSupportedException("The removal of the signatures of reports is shown in no part.");
        }

        /// <summary>The list's row of the version <paramref name="savedForm"/> names; null when the list lacks it.</summary>
        public DataRow GetSavedFormRow(ISavedFormInfo savedForm)
        {
            return FindVersion(savedForm.SavedFormLink);
        }

        private DataRow FindVersion(int savedFormLink)
        {
            if (Versions == null)
                return null;
            foreach (DataRow row in Versions.Rows)
            {
                if (row.RowState != DataRowState.Deleted && Convert.ToInt32(row["link_saved_form"], CultureInfo.InvariantCulture) == savedFormLink)
                    return row;
            }
            return null;
        }
    }
}
