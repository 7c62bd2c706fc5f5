using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// What a change of the status of reports may do (ReportTaskListCheckModel.GetChangeStatusLinks): the reports whose
    /// status the user may change, and of them those whose attached files are not all signed.
    /// </summary>
    public class ChangeStatusResult
    {
        public List<SavedFormOpenInfo> SavedFormsWithChangedStatus { get; set; } = new List<SavedFormOpenInfo>();

        public List<SavedFormOpenInfo> SavedFormsWithNotSignedFiles { get; set; } = new List<SavedFormOpenInfo>();
    }
}
