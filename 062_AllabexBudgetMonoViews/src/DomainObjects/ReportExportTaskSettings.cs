using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Settings of the server task that exports report packages: the packages (link - name), the rows of
    /// the reports chosen, the folder they go to (or the primary-documents service), the format and the
    /// offset of the period in days.
    /// </summary>
    [Serializable]
    public class ReportExportTaskSettings
    {
        public ReportExportTaskSettings()
        {
            ReportExport = new SerializableDictionary<int, string>();
            ReportData = new DataTable("ReportData");
            ReportData.Columns.Add("checked", typeof(int));
            ReportData.Columns.Add("link", typeof(object));
            ReportData.Columns.Add("link_var", typeof(string));
            ReportData.Columns.Add("name", typeof(object));
            ReportData.Columns.Add("name_var", typeof(string));
            ReportFormat = ReportFormatEnum.xls;
        }

        public SerializableDictionary<int, string> ReportExport { get; set; }

        public DataTable ReportData { get; set; }

        public string Path { get; set; }

        public int PeriodOffset { get; set; }

        public bool PrimaryService { get; set; }

        public ReportFormatEnum ReportFormat { get; set; }
    }
}
