using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the documents waiting to be signed: a report list of the reports waiting to be signed only
    /// (dbo.documents_for_sign_get). Its entity is the list's (ID_REPORT_TASK_LIST_SIGN), by which the sign check job finds the list open.
    /// </summary>
    [KnownEntityID("ID_REPORT_TASK_LIST_SIGN")]
    public class DocumentsForSignModel : ReportTaskListModel
    {
        public DocumentsForSignModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the versions as the report list reads them, of the reports waiting to be signed: dbo.documents_for_sign_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.documents_for_sign_get";
            return identifier;
        }
    }
}
