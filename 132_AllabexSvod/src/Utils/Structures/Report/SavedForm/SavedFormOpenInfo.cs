using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// What a saved form (an instance of a report form filled for a task) is opened by: its link and
    /// the data source it lives in, with the task, form and form code it belongs to when known.
    /// </summary>
    public class SavedFormOpenInfo : ISavedFormInfo
    {
        public SavedFormOpenInfo()
        {
        }

        /// <summary>
        /// The saved form described by a row of dbo.saved_form (or a row with some of its columns:
        /// the columns the row lacks leave their members unset).
        /// </summary>
        public SavedFormOpenInfo(System.Data.DataRow row)
        {
            SavedFormLink = GetInt(row, "LINK_SAVED_FORM");
            TaskLink = GetInt(row, "LINK_TASK");
            FormLink = GetInt(row, "LINK_FORM");
            FormCode = row.Table.Columns.Contains("FORM_CODE") && !(row["FORM_CODE"] is System.DBNull) ? row["FORM_CODE"].ToString() : null;
            OrganizationLink = GetInt(row, "LINK_ORGANIZATION");
            BudgetLink = GetInt(row, "LINK_BUDGET");
            PeriodYear = GetInt(row, "YEAR");
            PeriodType = GetInt(row, "PERIOD_TYPE");
            PeriodNumber = GetInt(row, "PERIOD_NUMBER");
            SavedFormStatusLink = GetInt(row, "LINK_SAVED_FORM_STATUS");
            IsRead = GetBool(row, "IS_READ");
            IsWrite = GetBool(row, "IS_WRITE");
            IsPrint = GetBool(row, "IS_PRINT");
            IsCheck = GetBool(row, "IS_CHECK");
            IsSigned = GetBool(row, "IS_SIGNED");
        }

        /// <summary>Link of the node of the tree of budgets and organisations the saved form is for (null: not known).</summary>
        public int? BudgetHierarchyLink { get; set; }

        /// <summary>Identifier (guid) of the form version of the saved form to create.</summary>
        public string FormId { get; set; }

        /// <summary>Day the form of the saved form to create is in force from.</summary>
        public System.DateTime? FormBeginDate { get; set; }

        private static int GetInt(System.Data.DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !(row[column] is System.DBNull) ? System.Convert.ToInt32(row[column]) : 0;
        }

        private static bool GetBool(System.Data.DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !(row[column] is System.DBNull) && System.Convert.ToBoolean(row[column]);
        }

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

        /// <summary>The name of the territory (SOATO) of the saved form's organisation, as a list shows it.</summary>
        public string SOATOName { get; set; }

        /// <summary>The name of the row (the organisation) of the saved form, as a list shows it.</summary>
        public string RowName { get; set; }

        /// <summary>The name of the column (the form) of the saved form, as a list shows it.</summary>
        public string ColumnName { get; set; }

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

        /// <summary>File name the data of the saved form is stored under (empty: none).</summary>
        public string DataFileName { get; set; }

        /// <summary>Link of the BPMS status of the saved form (0: its status is changed the ordinary way).</summary>
        public int BpmsStatusLink { get; set; }

        /// <summary>Link of the BPMS object of the saved form.</summary>
        public int ObjectLink { get; set; }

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

        /// <summary>The period of the task (of <see cref="PeriodType"/>, <see cref="PeriodNumber"/> and <see cref="PeriodYear"/>).</summary>
        public Period Period => new Period(PeriodType, PeriodNumber, PeriodYear);
    }
}
