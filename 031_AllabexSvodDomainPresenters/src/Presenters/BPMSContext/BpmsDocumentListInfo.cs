/*
 * Adapts a ReportTaskListPresenter, which holds a list of saved-form documents, to the
 * BpmsDocumentInfo contract. Checked and active links come from the list presenter's current
 * selection. Entity ids and object code come from the model's BpmsReportIdentifier rather than
 * from the outcome identifier. GetCheckedValues maps each link back to its object link by
 * searching the model's data table.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Meta.DomainObjects;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.BPMSContext
{
    [System.Serializable]
    public class BpmsDocumentListInfo : BpmsDocumentInfo
    {
        /// <summary>
        /// The cast holds because the only constructor takes a ReportTaskListPresenter. After
        /// deserialization it depends on the saved presenter type name resolving to that class.
        /// </summary>
        private ReportTaskListPresenter ReportTaskListPresenter
        {
            get { return (ReportTaskListPresenter)SimpleItemPresenter; }
        }

        private ReportIdentifier DocumentIdentifier
        {
            get
            {
                return ReportTaskListPresenter.SimpleModel.BpmsReportIdentifier;
            }
        }


        internal BpmsDocumentListInfo(ReportTaskListPresenter reportTaskListPresenter) : base(reportTaskListPresenter)
        { }

        public override List<DocumentLink> GetCheckedDocuments()
        {
            return ReportTaskListPresenter.GetCheckedLinks();
        }

        public override List<string> GetCheckedLinks(string commandName, bool includeChanged, string fieldAlias, string fieldKey,
            ControlSchema2 control)
        {
            return GetCheckedDocuments().Select(x => x.Link).ToList();
        }

        /// <summary>
        /// Links with no matching row are skipped, so the result can be shorter than the input
        /// list.
        /// </summary>
        public override List<string[]> GetCheckedValues(List<string> links, string closeCode)
        {
            var listValues = new List<string[]>();

            var model = ReportTaskListPresenter.SimpleModel;
            foreach (var link in links)
            {
                // A DataTable.Select filter on link_saved_form with the link inserted unquoted, so
                // each link must be a numeric literal. For example, link "42" gives
                // "link_saved_form=42".
                var rows = model.Data.Select(string.Format("link_saved_form={0}", link));
                if (rows.Any())
                {
                    // When several rows match, the first row's OBJECT_LINK is used. A row with
                    // OBJECT_LINK 5 for link "42" adds ["5","42"].
                    listValues.Add(new[] { rows.First()["OBJECT_LINK"].ToString(), link });
                }
            }
            return listValues;
        }

        public override int GetEntityId()
        {
            return DocumentIdentifier.FormLink;
        }

        public override int GetEntityObjectId()
        {
            return DocumentIdentifier.ObjectLink;
        }

        public override string ObjectCode
        {
            get { return DocumentIdentifier.ObjectCode; }
            set { throw new System.NotImplementedException(); }
        }

        public override string CloseCodeUnique
        {
            get { return DocumentIdentifier.ObjectCode; }
        }

        public override DocumentLink ActiveLink
        {
            // Reflects whichever row the list presenter reports as active at the moment of the
            // read.
            get { return ReportTaskListPresenter.GetActiveLink(); }
            set
            {
                throw new System.NotImplementedException();
            }
        }


    }
}
