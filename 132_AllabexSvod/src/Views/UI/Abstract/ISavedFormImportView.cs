/*
 * Declares the saved form import screen. It joins the import, selection and protocol-display
 * contracts with its own events, which the view raises, and with methods called back on it with
 * results. CheckedRows and TempDir are read-only values the view exposes.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the saved form import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormImportView : IBaseDoImportView, IBaseSvodView, ISelectedView, IShowProtocol
    {
        /// <summary>
        /// The event argument type is written with its full namespace, so its meaning doesn't
        /// depend on the using directives above.
        /// </summary>
        event ViewEventHandler<ISavedFormImportView, Allabex.Svod.Views.UI.Report.SavedForm.CheckInsideRulesEventArgs> CheckInsideKS;
        event ViewEventHandler<ISavedFormImportView, ViewEventArgs> GetProgressMessage;
        event ViewEventHandler<ISavedFormImportView, OpenReportProtocolEventArgs> OpenProtocol;
        event ViewEventHandler<ISavedFormImportView, OpenReportEventArgs> OpenReport;
        event ViewEventHandler<ISavedFormImportView, ObjectGroupOperationEventArgs> SelectFormAttributes;

        /// <summary>
        /// An enumerable rather than a list, so a caller that needs a count or several passes
        /// should copy it first.
        /// </summary>
        IEnumerable<int> CheckedRows { get; }
        string TempDir { get; }

        void AfterPrepare(List<int> savedFormLinks);
        void OnImportFinished();
        void ShowImportResult();
    }
}
