using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// What a saved form (an instance of a report form filled for a task) is opened by: its link and
    /// the data source it lives in, with the task, form and form code it belongs to when known.
    /// </summary>
    public class SavedFormOpenInfo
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
    }
}
