using System;
using System.Collections.Generic;
using System.Text;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The report list of the checking of reports: a report list (its reports loaded as the report list loads them).
    /// The rules of the signing of reports, of the user's rights on their statuses and of the mail sent on their
    /// change are shown in no part: those operations refuse.
    /// </summary>
    public class ReportTaskListCheckModel : ReportTaskListModel
    {
        public ReportTaskListCheckModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The result of a signing of reports: its protocol and the result of its save.</summary>
        public class SavedFormSignResult
        {
            public StringBuilder Protocol { get; set; }

            public SvodSaveResult SaveResult { get; set; }
        }

        /// <summary>Signs the reports <paramref name="savedForms"/> with the note <paramref name="note"/>.</summary>
        public SavedFormSignResult SignReports(IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms, string note)
        {
            throw new NotSupportedException("The signing of reports is shown in no part.");
        }

        /// <summary>Takes the signatures off the reports <paramref name="savedForms"/> with the note <paramref name="note"/>; the protocol.</summary>
        public StringBuilder UnsignReports(IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms, string note)
        {
            throw new NotSupportedException("The taking off of the signatures of reports is shown in no part.");
        }

        /// <summary>Whether mail is sent on the signing of reports.</summary>
        public void SetSendMail(IBackgroundHandler bgHandler, bool value)
        {
            throw new NotSupportedException("Where the sending of mail on the signing of reports is set is shown in no part.");
        }

        /// <summary>The user's rights on the statuses of the report <paramref name="savedForm"/>.</summary>
        public FormRight GetFormRights(IBackgroundHandler bgHandler, SavedFormOpenInfo savedForm)
        {
            throw new NotSupportedException("The user's rights on the statuses of reports are shown in no part.");
        }

        /// <summary>
        /// Which of <paramref name="savedForms"/> the user may set to the status <paramref name="statusTo"/> (kept for
        /// <see cref="ChangeStatuses"/>).
        /// </summary>
        public ChangeStatusResult GetChangeStatusLinks(IBackgroundHandler bgHandler, List<SavedFormOpenInfo> savedForms, int statusTo)
        {
            throw new NotSupportedException("The user's rights on the statuses of reports are shown in no part.");
        }

        /// <summary>Sets the reports <see cref="GetChangeStatusLinks"/> kept to their new status, with the note <paramref name="note"/>.</summary>
        public SvodSaveResult ChangeStatuses(IBackgroundHandler bgHandler, string note)
        {
            throw new NotSupportedException("The user's rights on the statuses of reports are shown in no part.");
        }
    }
}
