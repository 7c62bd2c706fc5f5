using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// What a saved form (an instance of a report form filled for a task) is opened by: its link and
    /// the data source it lives in, with the task, form and form code it belongs to when known.
    /// </summary>
    public class SavedFormOpenInfo : ISavedFormInfo
    {
        /// <summary>Link of the saved form.</summary>
        public int SavedFormLink { get; set; }

        /// <summary>Data source of the saved form.</summary>
        public DataSource DataSource { get; set; }

        /// <summary>Link of the task (period and budget) of the saved form.</summary>
        public int TaskLink { get; set; }

        /// <summary>Link of the report form.</summary>
        public int FormLink { get; set; }

        /// <summary>Code of the report form.</summary>
        public string FormCode { get; set; }

        /// <summary>Id of the data source of the saved form (0 when no data source is set).</summary>
        public int DataSourceID => DataSource == null ? 0 : DataSource.Id;

        /// <summary>The current user may read the saved form.</summary>
        public bool IsRead { get; set; }

        /// <summary>The current user may write the saved form.</summary>
        public bool IsWrite { get; set; }

        /// <summary>The current user may print the saved form.</summary>
        public bool IsPrint { get; set; }

        /// <summary>The current user may check the saved form.</summary>
        public bool IsCheck { get; set; }

        /// <summary>The saved form is signed.</summary>
        public bool IsSigned { get; set; }

        /// <summary>Link of the status of the saved form.</summary>
        public int SavedFormStatusLink { get; set; }

        /// <summary>File name of the Excel client template of the form.</summary>
        public string ExcelClientFileName { get; set; }

        /// <summary>Temporary file the Excel client data of the saved form was written to.</summary>
        public string ExcelClientTempFile { get; set; }

        /// <summary>Address the web client opens the saved form's file by.</summary>
        public string WebUrl { get; set; }

        /// <summary>Link of the version of the saved form.</summary>
        public int VersionLink { get; set; }

        /// <summary>Link of the budget of the task.</summary>
        public int BudgetLink { get; set; }

        /// <summary>Code of the budget of the task.</summary>
        public string BudgetCode { get; set; }

        /// <summary>Link of the organization of the saved form.</summary>
        public int OrganizationLink { get; set; }

        /// <summary>Year of the period of the task.</summary>
        public int PeriodYear { get; set; }

        /// <summary>Type of the period of the task.</summary>
        public int PeriodType { get; set; }

        /// <summary>Number of the period of the task within its year.</summary>
        public int PeriodNumber { get; set; }
    }
}
