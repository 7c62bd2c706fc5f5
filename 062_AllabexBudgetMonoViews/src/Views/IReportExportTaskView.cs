using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Settings of the report-export task (TaskSettingsViewState with ReportExportTaskSettings).
    /// </summary>
    public interface IReportExportTaskView : IBaseView
    {
        event EventHandler<ReportExportDataEventArgs> ReportExportEvent;

        /// <summary>Takes the report packages chosen (link - name).</summary>
        void SetReports(SerializableDictionary<int, string> reports);

        /// <summary>Takes the reports chosen, a record (link, name, link_var, name_var) each.</summary>
        void SetReports(List<Dictionary<string, object>> selectedRecords);
    }
}
