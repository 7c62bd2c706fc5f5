using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the report screen of the second generation (a saved form): what it was opened for,
    /// the users and files of the report and whether it is read only.
    /// </summary>
    public class ReportModel2 : ISimpleModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        public ReportModel2()
        {
        }

        public ReportModel2(ReportIdentifier2 identifier)
        {
            Identifier = identifier;
        }

        /// <summary>The codes of the options that give the user's access to a report (read before the report's information is shown).</summary>
        public static System.Collections.Generic.List<string> OPTION_CODES
        {
            get { throw new System.NotSupportedException("The codes of the options of the access to a report are shown in no part"); }
        }

        /// <summary>The body of the file of the report the view asks to load (<paramref name="args"/>).</summary>
        public byte[] GetFile(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Allabex.Svod.Views.UI.Dictionary.Abstract.LoadFileEventArgs args)
        {
            throw new System.NotSupportedException("Where the files of a saved report are kept is shown in no part");
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the screen was opened for.</summary>
        public ReportIdentifier2 Identifier { get; set; }

        /// <summary>The users of the report.</summary>
        public DataTable ReportUsers { get; set; }

        /// <summary>The files of the saved form.</summary>
        public DataTable SavedFormFiles { get; set; }

        /// <summary>The saved form is open for reading only.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>ErrorID of the last save (0: it went through).</summary>
        public int SaveResultErrorID { get; set; }

        /// <summary>The task the saved form is filled for.</summary>
        public ReportTask ReportTask { get; set; }

        /// <summary>The saved form the screen shows.</summary>
        public Allabex.Svod.DomainObjects.MetaData.SavedForm SavedForm { get; set; }

        /// <summary>The description of the attributes (the dictionary of attributes).</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The attributes of the task.</summary>
        public DataTable TaskAttributes { get; set; }

        /// <summary>The attributes of the saved form as the user edits them.</summary>
        public DataTable AttributeEditTable { get; set; }

        /// <summary>The columns of the saved form denied to the user (LINK_COL).</summary>
        public DataTable DeniedColumns { get; set; }

        /// <summary>The links of the columns the user blocked for himself in the report.</summary>
        public List<int> SelfBlockedColumns { get; } = new List<int>();

        /// <summary>The date the report is filled on.</summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gives the task (and the saved form and the identifier) the link <paramref name="taskLink"/>.
        /// </summary>
        public void ChangeTaskLink(int taskLink)
        {
            if (ReportTask != null)
                ReportTask.TaskLink = taskLink;
            if (SavedForm != null)
                SavedForm.LinkTask = taskLink;
            if (Identifier != null)
                Identifier.TaskLink = taskLink;
        }

        /// <summary>
        /// After a save: the identifier takes the links of the saved form and of its task as they are now.
        /// </summary>
        public void ModifyOutcomeIdentifier()
        {
            if (Identifier == null)
                return;
            if (SavedForm != null)
                Identifier.SavedFormLink = SavedForm.LinkSavedForm;
            if (ReportTask != null)
                Identifier.TaskLink = ReportTask.TaskLink;
        }

        /// <summary>Forgets the files of the saved form (they are read anew when next asked for).</summary>
        public void ResetSavedFormFiles()
        {
            SavedFormFiles = null;
        }

        /// <summary>Reads the files of the saved form.</summary>
        public void LoadSavedFormFiles()
        {
            SavedFormFiles = LoadDataModel.GetSavedFormFileList(DataSource, SavedForm.LinkSavedForm, new LoadDataContext(false));
        }

        /// <summary>The models of the open tables of the saved form.</summary>
        public List<ReportTableModel2> GetReportTableModels()
        {
            var result = new List<ReportTableModel2>();
            var savedFormLink = Identifier != null ? Identifier.SavedFormLink : 0;
            foreach (var key in ModelSeeker.FindModelKeys<ReportTableModel2>(k => k.OutcomeID is ReportTableIdentifier2 && ((ReportTableIdentifier2)k.OutcomeID).SavedFormLink == savedFormLink))
            {
                var model = ModelSeeker.FindModel<ReportTableModel2>(key);
                if (model != null)
                    result.Add(model);
            }
            return result;
        }

        /// <summary>The settings of the report screen.</summary>
        public ReportSettings Settings { get; } = new ReportSettings();

        /// <summary>Reads the users of the task of the report (dbo.report_task_users_get, report_saved_form.sql).</summary>
        public void LoadReportUsers()
        {
            ReportUsers = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                EntityID = "REPORT_TASK_USERS",
                StoredProcedure = "dbo.report_task_users_get",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "link_task", ReportTask.TaskLink } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>Reads the users responsible for the task (the users of the task of the report).</summary>
        public void LoadTaskUsers()
        {
            LoadReportUsers();
        }

        /// <summary>Writes the note <paramref name="note"/> of the saved form (dbo.saved_form_note_save, report_saved_form.sql).</summary>
        public void SaveNote(string note)
        {
            SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "SAVED_FORM_NOTE",
                StoredProcedure = "dbo.saved_form_note_save",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "link_saved_form", SavedForm.LinkSavedForm } },
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "note", note } }
            }).GetAwaiter().GetResult();
        }

        /// <summary>The summary of the report: its form, period, budget, organisation and status.</summary>
        public System.Text.StringBuilder GetReportSummaryInfo(Allabex.Svod.Views.UI.Report.SavedForm.LoadReportInfoEventArgs args)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(string.Format("Форма: {0}", ReportTask.FormCode));
            sb.AppendLine(string.Format("Период: тип {0}, номер {1}, год {2}", ReportTask.PeriodType, ReportTask.PeriodNumber, ReportTask.Year));
            sb.AppendLine(string.Format("Бюджет: {0} {1}", ReportTask.BudgetCode, ReportTask.BudgetName));
            sb.AppendLine(string.Format("Организация: {0} {1}", ReportTask.OrganizationCode, ReportTask.OrganizationName));
            if (SavedForm != null)
                sb.AppendLine(string.Format("Статус: {0}", SavedForm.SavedFormStatusLink));
            return sb;
        }

        /// <summary>The system information of the report: the links of the saved form, the task, the form and the data source.</summary>
        public System.Text.StringBuilder GetReportSystemInfo(Allabex.Svod.Views.UI.Report.SavedForm.LoadReportInfoEventArgs args)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(string.Format("LINK_SAVED_FORM: {0}", SavedForm == null ? null : SavedForm.LinkSavedForm));
            sb.AppendLine(string.Format("LINK_TASK: {0}", ReportTask.TaskLink));
            sb.AppendLine(string.Format("LINK_FORM: {0}", ReportTask.FormLink));
            sb.AppendLine(string.Format("LINK_BUDGET: {0}", ReportTask.BudgetLink));
            sb.AppendLine(string.Format("LINK_ORGANIZATION: {0}", ReportTask.OrganizationLink));
            sb.AppendLine(string.Format("Источник данных: {0}", DataSource == null ? null : DataSource.Id.ToString()));
            return sb;
        }

        /// <summary>The statistics of the report: the rows of its open tables (of the table <c>TableLink</c> of the request when given).</summary>
        public System.Text.StringBuilder GetReportStatisticsInfo(Allabex.Svod.Views.UI.Report.SavedForm.LoadReportInfoEventArgs args)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var table in GetReportTableModels())
            {
                if (table.TableDescription == null || (args != null && args.TableLink != 0 && table.TableDescription.TableLink != args.TableLink))
                    continue;
                sb.AppendLine(table.GetReportTableSummary().ToString());
            }
            return sb;
        }

        public SvodSaveResult StartCalculation(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, int savedFormLink)
        {
            throw new NotSupportedException("How the calculation (consolidation) of a saved form is run is shown in no file.");
        }

        public SvodSaveResult CopyReport()
        {
            throw new NotSupportedException("Which data of a saved form its copy takes is shown in no file.");
        }

        public void TryPrintReport(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, System.IO.Stream stream)
        {
            throw new NotSupportedException("The Excel format a report is printed in is shown in no file.");
        }

        public void TuneNewReport(object reportViewState)
        {
            throw new NotSupportedException("Which values of the attributes a new report takes is shown in no file.");
        }

        public Allabex.Svod.Utils.Validation.SavedFormValidateResult ValidateSavedForm(Allabex.Svod.Utils.Structures.Report.SavedForm.ReportValidateSettings settings)
        {
            throw new NotSupportedException("The rules a saved form is validated by are shown in no file.");
        }

        public void ShowTotal(DataTable options, int? printFormLink, int? tableLink)
        {
            throw new NotSupportedException("How the subtotals of a report are made is shown in no file.");
        }

        /// <summary>The data of the screen.</summary>
        public object Outcome { get; set; }

        Allabex.Core.Identifiers.IOutcomeIdentifier Allabex.Core.DomainModels.IOutcomeInfo.OutcomeIdentifier
        {
            get { return Identifier; }
            set { Identifier = (ReportIdentifier2)value; }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
