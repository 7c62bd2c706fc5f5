using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A saved form (an instance of a report form filled for a task) as the task list and the operations
    /// on saved forms see it: its link and data source, the task and form it belongs to, the rights of
    /// the current user on it and its state (status, signature), and the files of its Excel client.
    /// </summary>
    public interface ISavedFormInfo
    {
        /// <summary>Link of the saved form (0 or less: the form is not created yet).</summary>
        int SavedFormLink { get; set; }

        /// <summary>Data source of the saved form.</summary>
        DataSource DataSource { get; set; }

        /// <summary>Id of the data source of the saved form.</summary>
        int DataSourceID { get; }

        /// <summary>Link of the task (period and budget) of the saved form.</summary>
        int TaskLink { get; set; }

        /// <summary>Link of the report form.</summary>
        int FormLink { get; set; }

        /// <summary>Code of the report form.</summary>
        string FormCode { get; set; }

        /// <summary>The current user may read the saved form.</summary>
        bool IsRead { get; set; }

        /// <summary>The current user may write the saved form.</summary>
        bool IsWrite { get; set; }

        /// <summary>The current user may print the saved form.</summary>
        bool IsPrint { get; set; }

        /// <summary>The current user may check the saved form.</summary>
        bool IsCheck { get; set; }

        /// <summary>The saved form is signed.</summary>
        bool IsSigned { get; set; }

        /// <summary>Link of the status of the saved form.</summary>
        int SavedFormStatusLink { get; set; }

        /// <summary>File name of the Excel client template of the form.</summary>
        string ExcelClientFileName { get; set; }

        /// <summary>Temporary file the Excel client data of the saved form was written to.</summary>
        string ExcelClientTempFile { get; set; }

        /// <summary>Address the web client opens the saved form's file by.</summary>
        string WebUrl { get; set; }

        /// <summary>File name the data of the saved form is stored under (empty: none).</summary>
        string DataFileName { get; set; }
    }
}
