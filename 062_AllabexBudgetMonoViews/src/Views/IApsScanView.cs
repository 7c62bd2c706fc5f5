using System;
using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Scan of an exchange source (ApsScanModel, ApsScanIdentifier): the documents found are marked,
    /// imported, shown or deleted, with the import's progress and log.
    /// </summary>
    public interface IApsScanView : IBaseView
    {
        event ViewEventHandler<IApsScanView, EventArgs> Scan;
        event ViewEventHandler<IApsScanView, EventArgs> Import;
        event ViewEventHandler<IApsScanView, EventArgs> CheckImportStatus;
        event ViewEventHandler<IApsScanView, EventArgs> BreakImport;
        event ViewEventHandler<IApsScanView, EventArgs> ParsingPurpose;
        event ViewEventHandler<IApsScanView, EventArgs> SettingScan;
        event ViewEventHandler<IApsScanView, EventArgs> SysInfoLastImport;
        event ViewEventHandler<IApsScanView, EventArgs> ShowScanDoc;
        event ViewEventHandler<IApsScanView, EventArgs> DeleteScanDoc;

        /// <summary>Links of the documents marked (or of the active one).</summary>
        List<string> Links { get; set; }

        string HtmlText { get; set; }

        void Initialize(bool initialized, string text);
        void ShowTabPage(string tabName);
        void SetStatusStartImport();
        void SetStatusFinishImport();
        void StartTimer();
        void StopTimer();
        void AddRow(bool error, string text);
        void UpdateView();
        void UpdateButton();
        void ShowHtmlLog(string html);
        void SetStatus(string text, int progress);
    }
}
